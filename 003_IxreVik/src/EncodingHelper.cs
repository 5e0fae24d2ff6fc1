/*
 * Works out the text encoding of files and rewrites them in a chosen encoding, either one file at
 * a time or across a directory tree. A byte-order mark is checked first. Only when there is none
 * does the shared SinoDetect instance guess a code page from the same stream, which the mark check
 * rewinds for it. ConvertEncodingTo builds on GetFileEncoding, and the two recursive walkers apply
 * either the conversion or bare detection to each matching file, logging errors and results
 * through the static logger.
 */
using System;
using System.IO;
using System.Text;
using TorteRa;
using System.Linq;

namespace IxreVik
{
    public static class EncodingHelper
    {
        static LogWrapper log = MyLogManager.GetLogger(typeof(EncodingHelper).FullName, true);

        /// <summary>
        /// Opens the file for shared reading and disposes it once detection ends; the path is
        /// passed as the tag, so log lines name the file.
        /// </summary>
        public static Encoding GetFileEncoding(string filePath, out bool hasBOM)
        {
            using (FileStream fs = new FileStream(filePath, 
                                                  FileMode.Open,
                                                  FileAccess.Read, FileShare.Read))
            {
                return GetFileEncoding(fs, out hasBOM, filePath);
            }
        }


        /// <summary>
        /// One detector, created once for the class and reused by every GetFileEncoding call.
        /// </summary>
        private static readonly SinoDetect _encodingGuess = new SinoDetect();
        
        /// <summary>
        /// Returns null when neither a mark nor a usable code page is found. hasBOM is set on every
        /// path, and is true only when a mark decided the result. When a mark is found, the stream
        /// is left past all bytes read (up to four), not just past the mark.
        /// </summary>
        public static Encoding GetFileEncoding(Stream stream, out bool hasBOM, string tag)
        {
            Encoding encoding = GetFileEncodingFromBOM(stream);
            if (encoding == null)
            {
                hasBOM = false;
                
                // Reached with the stream back at its starting position in the seekable case, or
                // untouched when it cannot seek. A negative result counts as undetected and leaves
                // encoding null.
                int codepage = _encodingGuess.detectEncoding(stream);
                
                try
                {
                    if (codepage >= 0)
                    {
                        // GetEncoding throws for a code page the runtime does not support; the
                        // catch logs that, and the method then returns null instead of failing.
                        encoding = Encoding.GetEncoding(codepage);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
            }
            else
            {
                hasBOM = true;
            }

            if(encoding!=null)
            {
                log.Debug("hasBOM=" + hasBOM + " " + encoding.CodePage + " " + encoding.EncodingName + " " + tag);
                
            }
            else
            {
                log.Debug("hasBOM=" + hasBOM + " Can't detect " + tag);
            }
            return encoding;
        }

        private static Encoding GetFileEncodingFromBOM(string filepath)
        {
            using (FileStream fs = new FileStream(filepath,
                                                  FileMode.Open,
                                                  FileAccess.Read, FileShare.Read))
            {
                return GetFileEncodingFromBOM(fs);
            }
        }
        /// <summary>
        /// Returns null without reading anything when the stream cannot seek, since the bytes could
        /// not be put back for the guess.
        /// </summary>
        private static Encoding GetFileEncodingFromBOM(Stream file)
        {
            Encoding encoding = null;

            if (file.CanSeek)
            {
                var bom = new byte[4]; 
                var read = file.Read(bom, 0, 4);
                // The four-byte UTF-32 marks are tested first because the UTF-32LE mark FF FE 00
                // 00 begins with the UTF-16LE mark FF FE; testing two bytes first would report
                // UTF-16LE for such a file.
                if (read >= 4)
                {
                    if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xFE && bom[3] == 0xFF)
                    {
                        // UTF-32BE with BOM
                        encoding = Encoding.GetEncoding(12001);
                    }
                    else if (bom[0] == 0xFF && bom[1] == 0xFE && bom[2] == 0 && bom[3] == 0)
                    {
                        // UTF-32LE with BOM
                        encoding = Encoding.UTF32;
                    }
                }

                // Shorter streams are still checked: a three-byte file EF BB BF skips the UTF-32
                // test because read is 3, and is reported as UTF-8.
                if ((encoding == null) && (read >= 3))
                {
                    if (bom[0] == 0xEF && bom[1] == 187 && bom[2] == 191)
                    {
                        // UTF-8 with BOM
                        encoding = Encoding.UTF8;
                    }
                }

                if ((encoding == null) && (read >= 2))
                {
                    if (bom[0] == 0xFE && bom[1] == 0xFF)
                    {
                        // UTF-16BE with BOM
                        encoding = Encoding.BigEndianUnicode;
                    }
                    else if (bom[0] == 0xFF && bom[1] == 0xFE)
                    {
                        // UTF-16LE with BOM
                        encoding = Encoding.Unicode;
                    }
                }

                // Seeking back by read rather than by 4 keeps the position right for short
                // streams; after a two-byte read the stream moves back 2.
                if (encoding == null)
                {
                    // No mark: the guess reads from where the mark would have started.
                    file.Seek(-read, SeekOrigin.Current);
                }
            }
            return encoding;
        }

        /// <summary>
        /// Logs an error and leaves the file untouched when detection fails. Otherwise the whole
        /// file is read into memory, then overwritten from the start.
        /// </summary>
        public static void ConvertEncodingTo(string filePath, Encoding targetEncoding)
        {
            bool hasBOM;
            Encoding fileEncoding = GetFileEncoding(filePath, out hasBOM);
            if(fileEncoding == null)
            {
                log.Error("Error, Can't get the file's encoding. " + filePath);
                return;
            }
            // Encoding defines no == operator, so != compares references. A file without a mark is
            // rewritten even when its guessed encoding matches, so a target with a preamble gains
            // a mark; a mark-less UTF-8 file converted to Encoding.UTF8 gets EF BB BF at its
            // start.
            if(fileEncoding != targetEncoding || hasBOM == false)
            {
                string content = null;
                using (StreamReader sr = new StreamReader(filePath, fileEncoding))
                {
                    content = sr.ReadToEnd();
                }

                // Passing false for append truncates the file before writing, so reading must
                // finish and the reader be closed first.
                using (StreamWriter sw = new StreamWriter(filePath, false, targetEncoding))
                {
                    sw.Write(content);
                }
                log.Info("Changed to "+ targetEncoding.CodePage + " " + targetEncoding.EncodingName + " "+filePath);
            }
        }


        /// <summary>
        /// Any exception, such as an unreadable file or a denied folder, ends the whole walk at
        /// that point; files already converted stay converted.
        /// </summary>
        public static void ConvertEncodingForAllFile(string dirPath, string[] passDirs, string[] includeFileExts, Encoding targetEncoding)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(dirPath);
                ConvertEncodingForAllFileInner(dir, passDirs, includeFileExts, targetEncoding);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }

        private static void ConvertEncodingForAllFileInner(DirectoryInfo dir, string[] passDirs, string[] includeFileExts, Encoding targetEncoding)
        {
            // passDirs is matched against the bare directory name, ignoring case, and the start
            // directory is checked too: "bin" skips every folder named bin at any depth, including
            // the start folder if it has that name.
            if (passDirs != null)
            {
                if (passDirs.Select(x => x.ToLower()).Contains(dir.Name.ToLower()))
                {
                    return;
                }
            }

            var fileInfos = dir.GetFiles();
            foreach (var fi in fileInfos)
            {
                // An entry of exactly "*" accepts every file. Otherwise entries are compared
                // without a leading dot and ignoring case: "cs" matches Main.CS, ".cs" matches
                // nothing, and a file with no extension matches only an empty entry.
                if (!(includeFileExts.Contains("*")))
                {
                    if (!(includeFileExts.Select(x => x.ToLower())
                     .Contains(fi.Extension.ToLower().Trim(new char[] { '.' }))))
                    {
                        continue;
                    }
                }


                ConvertEncodingTo(fi.FullName, targetEncoding);
            }

            // A folder's files are handled before its subfolders, descending depth-first.
            var subDirs = dir.GetDirectories();
            foreach(var subDir in subDirs)
            {
                ConvertEncodingForAllFileInner(subDir, passDirs, includeFileExts, targetEncoding);
            }
        }


        /// <summary>
        /// Walks the tree the same way as ConvertEncodingForAllFile but changes nothing; the debug
        /// lines GetFileEncoding writes for each file are its only output.
        /// </summary>
        public static void GetEncodingForAllFile(string dirPath, string[] passDirs, string[] includeFileExts)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(dirPath);
                GetEncodingForAllFileInner(dir, passDirs, includeFileExts);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Applies the same directory and extension rules as ConvertEncodingForAllFileInner.
        /// </summary>
        private static void GetEncodingForAllFileInner(DirectoryInfo dir, string[] passDirs, string[] includeFileExts)
        {
            if (passDirs != null)
            {
                if (passDirs.Select(x => x.ToLower()).Contains(dir.Name.ToLower()))
                {
                    return;
                }
            }

            var fileInfos = dir.GetFiles();
            foreach (var fi in fileInfos)
            {
                if (!(includeFileExts.Contains("*")))
                {
                    if (!(includeFileExts.Select(x => x.ToLower())
                     .Contains(fi.Extension.ToLower().Trim(new char[] { '.' }))))
                    {
                        continue;
                    }
                }

                bool hasBOM;
                // The returned encoding and hasBOM are discarded.
                GetFileEncoding(fi.FullName, out hasBOM);
            }

            var subDirs = dir.GetDirectories();
            foreach (var subDir in subDirs)
            {
                GetEncodingForAllFileInner(subDir, passDirs, includeFileExts);
            }
        }

    }

}
