using System.IO;
using Xunit;

public class CZipFileTests
{
    [Fact]
    public void ZipsAFolderWithPasswordAndUnzipsItBack()
    {
        string strDir = Path.Combine(Path.GetTempPath(), "czip_" + System.Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(strDir);
        File.WriteAllText(strDir + "a.txt", "first file");
        File.WriteAllText(strDir + "b.txt", "second file");

        CZipFile pZip = new CZipFile();
        pZip.strFilePath = strDir;
        pZip.strZipFileName = "save.zip";
        pZip.strUnZipFileName = "save.zip";
        pZip.strPassWord = "pw";
        pZip.ZipFile(new string[] { ".txt" }, true);

        Assert.False(File.Exists(strDir + "a.txt"));
        pZip.UnZipFile();

        Assert.Equal("first file", File.ReadAllText(strDir + "a.txt"));
        Assert.Equal("second file", File.ReadAllText(strDir + "b.txt"));
        Directory.Delete(strDir, true);
    }

    // With no password and no extension list, every file of the folder goes in (the zip being
    // written is left out), and the zip opens with no password.
    [Fact]
    public void ZipsEveryFileOfAFolderWithoutPasswordAndUnzipsItBack()
    {
        string strDir = Path.Combine(Path.GetTempPath(), "czip_" + System.Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(strDir);
        File.WriteAllText(strDir + "a.txt", "first file");
        File.WriteAllText(strDir + "b.dat", "second file");

        CZipFile pZip = new CZipFile();
        pZip.strFilePath = strDir;
        pZip.strZipFileName = "save.zip";
        pZip.strUnZipFileName = "save.zip";
        pZip.ZipFile(null, true);

        Assert.Equal(new string[] { strDir + "save.zip" }, Directory.GetFiles(strDir));
        pZip.UnZipFile();

        Assert.Equal("first file", File.ReadAllText(strDir + "a.txt"));
        Assert.Equal("second file", File.ReadAllText(strDir + "b.dat"));
        Directory.Delete(strDir, true);
    }

    [Fact]
    public void ZipsStringsAndBytesWithBZip2()
    {
        string strText = "dress up with four players";
        Assert.Equal(strText, CZipFile.UnzipString(CZipFile.ZipString(strText)));

        byte[] byData = System.Text.Encoding.ASCII.GetBytes(strText);
        Assert.Equal(byData, CZipFile.UnzipMemory(CZipFile.ZipMemory(byData)));
        Assert.Equal(byData, CZipFile.Decompress(CZipFile.Compress(byData)));
    }
}
