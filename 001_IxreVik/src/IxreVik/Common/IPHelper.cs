namespace IxreVik.Common;

public static class IPHelper
{
    //有如下几种地址段为内网地址：
    //A类地址（10.0.0.0～10.255.255.255）
    //B类地址（172.16.0.0～172.31.255.255）
    //C类地址（192.168.0.0～192.168.255.255）
    //另外把回环地址（127.0.0.0～127.255.255.255）也算作内网地址。
    public static bool IsInnerIPV4(string ipAddress)
    {
        // A negative value means the text did not have exactly four dot-separated numbers.
        var userIP = GetIpV4Num(ipAddress);
        if (userIP < 0)
        {
            return false;
        }

        long aBegin = GetIpV4Num("10.0.0.0");
        long aEnd   = GetIpV4Num("10.255.255.255");
        long bBegin = GetIpV4Num("172.16.0.0");
        long bEnd   = GetIpV4Num("172.31.255.255");
        long cBegin = GetIpV4Num("192.168.0.0");
        long cEnd   = GetIpV4Num("192.168.255.255");
        long local  = GetIpV4Num("127.0.0.0");
        long localb = GetIpV4Num("127.255.255.255");
        return IsInner(userIP, aBegin, aEnd) || IsInner(userIP, bBegin, bEnd) || IsInner(userIP, cBegin, cEnd) || IsInner(userIP, local, localb);
    }

    private static bool IsInner(long userIp, long begin, long end)
    {
        return (userIp >= begin) && (userIp <= end);
    }

    private static long GetIpV4Num(string ipAddress)
    {
        string[] ip = ipAddress.Split('.');
        if (ip.Length != 4)
        {
            return -1;
        }

        // A part that is not a number gives -1 as well. Parts above 255 are not rejected.
        if (!long.TryParse(ip[0], out long a) || !long.TryParse(ip[1], out long b) || !long.TryParse(ip[2], out long c) || !long.TryParse(ip[3], out long d))
        {
            return -1;
        }

        long ipNum = a * 256 * 256 * 256 + b * 256 * 256 + c * 256 + d;
        return ipNum;
    }
}
