using System.IO;
using Xunit;

public class CZipFileTests
{
    // A folder's files are zipped and unzipped back: with a password and an extension list (only
    // those files go in), and with neither (every file goes in but the zip being written).
    [Fact]
    public void ZipsAFolderAndUnzipsItBack()
    {
        foreach (string strPassWord in new string[] { "pw", null })
        {
            string strDir = Path.Combine(Path.GetTempPath(), "czip_" + System.Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(strDir);
            File.WriteAllText(strDir + "a.txt", "first file");
            File.WriteAllText(strDir + "b.dat", "second file");

            CZipFile pZip = new CZipFile();
            pZip.strFilePath = strDir;
            pZip.strZipFileName = "save.zip";
            pZip.strUnZipFileName = "save.zip";
            pZip.strPassWord = strPassWord;
            pZip.ZipFile(strPassWord != null ? new string[] { ".txt" } : null, true);

            string[] arrLeft = strPassWord != null ? new string[] { strDir + "b.dat", strDir + "save.zip" } : new string[] { strDir + "save.zip" };
            string[] arrFiles = Directory.GetFiles(strDir);
            System.Array.Sort(arrFiles, System.StringComparer.Ordinal);
            Assert.Equal(arrLeft, arrFiles);
            pZip.UnZipFile();

            Assert.Equal("first file", File.ReadAllText(strDir + "a.txt"));
            Assert.Equal("second file", File.ReadAllText(strDir + "b.dat"));
            Directory.Delete(strDir, true);
        }
    }

    [Fact]
    public void ZipsStringsAndBytesWithBZip2()
    {
        string strText = "dress up with four players";
        Assert.Equal(strText, CZipFile.UnzipString(CZipFile.ZipString(strText)));
        // Text that is not ASCII (localized text) comes back the same.
        Assert.Equal("옷 갈아입기, café", CZipFile.UnzipString(CZipFile.ZipString("옷 갈아입기, café")));

        byte[] byData = System.Text.Encoding.ASCII.GetBytes(strText);
        Assert.Equal(byData, CZipFile.UnzipMemory(CZipFile.ZipMemory(byData)));
        Assert.Equal(byData, CZipFile.Decompress(CZipFile.Compress(byData)));
    }
}
