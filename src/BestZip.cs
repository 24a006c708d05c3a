/*
 * Packs files into zip archives with SharpZipLib at deflate level 9, either into a file on disk or
 * into an in-memory byte array. It can also add one entry to an existing archive, and it can
 * extract the first entry of an archive into bytes. The three packing methods share one pattern:
 * open the output stream and set the level. Then, for each source, add an entry named by the
 * file's bare name, stamped with the current time and sized by the file's length, and copy the
 * file through a 4 KB buffer. Finish then writes the central directory that ends the archive.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

//压缩命名空间：ICSharpCode.SharpZipLib.zip
//压缩类：ZipFile、ZipInputStream、ZipOutputStream
namespace WebCamActiveX
{
    public class BestZip
    {
        /// <summary>
        /// 压缩单个文件
        /// </summary>
        /// <param name="sSourceFile">待压缩文件</param>
        /// <param name="sZipFile">压缩后zip文件名</param>
        public static void ZipFile(string sSourceFile, string sZipFile)
        {
            // SharpZipLib levels run from 0 (store) to 9; 9 trades speed for the smallest output.
            int TheCompressionRatio = 9;
            int size = 4096;//4K
            // 定义压缩文件对象
            FileStream fsZip = File.Create(sZipFile);
            // By default ZipOutputStream owns fsZip, so closing ZipStream also closes the file.
            ZipOutputStream ZipStream = new ZipOutputStream(fsZip);
            try
            {
                ZipStream.SetLevel(TheCompressionRatio);
                byte[] buffer = new byte[size];

                // FileInfo is used only to read the length recorded in the entry header.
                FileInfo fi = new FileInfo(sSourceFile);
                //文件名
                ZipEntry entry = new ZipEntry(Path.GetFileName(sSourceFile));
                entry.DateTime = System.DateTime.Now;
                // The length declared here is expected to equal the bytes copied below; the file
                // must not change size in between.
                entry.Size = fi.Length;
                ZipStream.PutNextEntry(entry);
                //打开待压缩文件
                using (FileStream fs = File.OpenRead(sSourceFile))
                {
                    while (true)
                    {
                        // Read returns 0 at end of file; the zero-length Write before the break
                        // adds nothing, so every byte is copied exactly once.
                        int sizeRead = fs.Read(buffer, 0, buffer.Length);
                        ZipStream.Write(buffer, 0, sizeRead);
                        if (sizeRead <= 0) break;
                    }
                }

                //关闭压缩文件
                ZipStream.Finish();
                ZipStream.Close();
            }
            catch
            {
                // Closing ZipStream would finish the entry and hide the error, so only the file closes.
                fsZip.Close();
                throw;
            }
        }

        /// <summary>
        /// 压缩多个文件
        /// </summary>
        /// <param name="sSourceFiles">待压缩文件</param>
        /// <param name="sZipFile">压缩后zip文件名</param>
        public static void ZipFiles(string[] sSourceFiles, string sZipFile)
        {
            int TheCompressionRatio = 9;
            int size = 4096;//4K
            // 定义压缩文件对象
            FileStream fsZip = File.Create(sZipFile);
            ZipOutputStream ZipStream = new ZipOutputStream(fsZip);
            try
            {
                ZipStream.SetLevel(TheCompressionRatio);
                byte[] buffer = new byte[size];
                // An empty array produces a valid archive with no entries; two sources with the
                // same file name in different folders produce two entries with the same name.
                for (int i = 0; i < sSourceFiles.Length; i++)
                {
                    FileInfo fi = new FileInfo(sSourceFiles[i]);
                    //文件名
                    ZipEntry entry = new ZipEntry(Path.GetFileName(sSourceFiles[i]));
                    entry.DateTime = System.DateTime.Now;
                    entry.Size = fi.Length;
                    ZipStream.PutNextEntry(entry);
                    //打开待压缩文件
                    using (FileStream fs = File.OpenRead(sSourceFiles[i]))
                    {
                        while (true)
                        {
                            int sizeRead = fs.Read(buffer, 0, buffer.Length);
                            ZipStream.Write(buffer, 0, sizeRead);
                            if (sizeRead <= 0) break;
                        }
                    }
                }

                //关闭压缩文件
                ZipStream.Finish();
                ZipStream.Close();
            }
            catch
            {
                // Closing ZipStream would finish the entry and hide the error, so only the file closes.
                fsZip.Close();
                throw;
            }
        }
        /// <summary>
        /// 压缩多个文件(返回文件字节串，不生成物理文件)
        /// </summary>
        /// <param name="sSourceFiles">待压缩文件</param>
        /// <returns></returns>
        public static byte[] ZipFiles(string[] sSourceFiles)
        {
            int TheCompressionRatio = 9;
            int size = 4096;//4K
            // 定义压缩文件对象
            MemoryStream st = new MemoryStream();
            ZipOutputStream ZipStream = new ZipOutputStream(st);
            ZipStream.SetLevel(TheCompressionRatio);
            byte[] buffer = new byte[size];
            // Same per-file steps as the overload above, but the archive builds up in st and no
            // file is created.
            for (int i = 0; i < sSourceFiles.Length; i++)
            {
                FileInfo fi = new FileInfo(sSourceFiles[i]);
                //文件名
                ZipEntry entry = new ZipEntry(Path.GetFileName(sSourceFiles[i]));
                entry.DateTime = System.DateTime.Now;
                entry.Size = fi.Length;
                ZipStream.PutNextEntry(entry);
                //打开待压缩文件
                using (FileStream fs = File.Open(sSourceFiles[i], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    while (true)
                    {
                        int sizeRead = fs.Read(buffer, 0, buffer.Length);
                        ZipStream.Write(buffer, 0, sizeRead);
                        if (sizeRead <= 0) break;
                    }
                }
            }

            //关闭压缩文件
            ZipStream.Finish();
            ZipStream.Close();

            // ToArray still works after Close has closed st, because it copies the MemoryStream's
            // buffer instead of reading the stream.
            return st.ToArray();
        }
        /// <summary>
        /// 添加一个文件到压缩包
        /// </summary>
        /// <param name="sSourceFile">待压缩文件</param>
        /// <param name="sFileName">压缩文件中sSourceFile的文件名</param>
        /// <param name="sZipFile">压缩文件</param>
        public static void AddFile2Zip(string sSourceFile, string sFileName, string sZipFile)
        {
            // Nothing is written until CommitUpdate, which rewrites the archive at sZipFile with
            // sSourceFile added under the entry name sFileName.
            using (ICSharpCode.SharpZipLib.Zip.ZipFile zp = new ICSharpCode.SharpZipLib.Zip.ZipFile(sZipFile))
            {
                zp.BeginUpdate();
                zp.Add(sSourceFile, sFileName);
                zp.CommitUpdate();
            }
        }
        /// <summary>
        /// 解压缩文件(返回字节串，不生成物理文件)
        /// </summary>
        /// <param name="sZipFile">压缩zip文件名:一个压缩包只包含一个文件</param>
        /// <returns></returns>
        public static byte[] UnZip2Bytes(string sZipFile)
        {
            // GetNextEntry positions the stream at the first entry's data, and Read returns 0 at
            // that entry's end, so any later entries are never read.
            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(sZipFile));
            MemoryStream MemoryStream = new MemoryStream(); //Read and Write the decompressed data...
            try
            {
                ZipEntry theEntry = ZipStream.GetNextEntry();
                int size = 2048; byte[] data = new byte[2048];
                while (true)
                {
                    size = ZipStream.Read(data, 0, data.Length);
                    if (size > 0)
                        MemoryStream.Write(data, 0, size);
                    else
                        break;
                }
            }
            catch
            {
                ZipStream.Close();
                throw;
            }

            // The int cast on the next read holds because a MemoryStream's length cannot exceed
            // int.MaxValue.
            byte[] bContent = new byte[MemoryStream.Length];

            //写数据
            MemoryStream.Seek(0, SeekOrigin.Begin);
            MemoryStream.Read(bContent, 0, (int)MemoryStream.Length);

            //关闭两个流
            MemoryStream.Close();
            ZipStream.Close();

            return bContent;

        }
    }
}
