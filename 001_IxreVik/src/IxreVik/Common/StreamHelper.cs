/*
 * Reads until count bytes land in buffer or the stream ends, since one Stream.Read may return
 * fewer bytes than asked.
 */
using System.IO;
namespace IxreVik.Common{
	public class StreamHelper{

		public static int ForceRead(Stream stream, byte[] buffer, int ofsetInBuff, int count)
		{
			int readTotal = 0;
			while(readTotal<count)
			{
				int destOfsetInBuff = ofsetInBuff + readTotal;
				int readCount = stream.Read(buffer, destOfsetInBuff, count - readTotal);
				// Read returns 0 only at end of stream, so the result falls short of count only
				// then; e.g. count 10 with 6 bytes left returns 6.
				if(readCount==0)
				{
					break;
				}
				readTotal+=readCount;
			}
			return readTotal;
			
		}

	}
}
