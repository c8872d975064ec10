using System;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class CZipFile
{
    private bool    m_bExistFile;

    private string  m_strZipFileName;   //생성될 ZIP파일명
    private string  m_strUnZipFileName; //압축풀이 될 파일명

    private string  m_strPassWord;
    private string  m_strFileName;  //파일명
    private string  m_strFilePath;  //파일위치

    public CZipFile()
    {

    }

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void ZipFile(string[] PassExtensions = null, bool bDeleteOriginFile = false)
    {
#if UNITY_EDITOR
        return;
#endif
        try
        {
            using (ZipOutputStream zipout = new ZipOutputStream(File.Create(m_strFilePath + m_strZipFileName)))
            {
                zipout.Password = m_strPassWord;
                zipout.SetLevel(9);

                byte[] byBuffer = new byte[4096];

                if (string.IsNullOrEmpty(m_strFileName))
                {
                    FileInfo[] files;

                    DirectoryInfo sDir = new DirectoryInfo(m_strFilePath);
                    files = sDir.GetFiles();

                    if (files != null && files.Length > 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            //만들고 있는 ZIP파일은 제외
                            if (files[i].Name == m_strZipFileName)
                                continue;

                            if (PassExtensions != null && PassExtensions.Length > 0)
                            {
                                bool bIsPass = true;
                                for (int j = 0; j < PassExtensions.Length; j++)
                                {
                                    if (files[i].Extension == PassExtensions[j])
                                    {
                                        bIsPass = false;
                                        break;
                                    }
                                }

                                if (bIsPass == true)
                                {
                                    continue;
                                }
                            }

                            AddZipEntry(zipout, byBuffer, files[i].FullName);

                            //파일 삭제
                            if (bDeleteOriginFile == true)
                            {
                                FileInfo pFileInfo = new FileInfo(files[i].FullName);
                                if (pFileInfo.Exists == true)
                                {
                                    pFileInfo.Delete();
                                }
                                pFileInfo = null;
                            }
                        }
                    }
                }
                else
                {
                    AddZipEntry(zipout, byBuffer, m_strFilePath + m_strFileName);
                }

                zipout.Finish();
                zipout.Close();
            }
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
            throw;
        }
        
    }

    private void AddZipEntry(ZipOutputStream Zipout, byte[] byBuffer, string path)
    {
        ZipEntry ZipEn = new ZipEntry(Path.GetFileName(path));
        ZipEn.DateTime = DateTime.Now;

        Zipout.PutNextEntry(ZipEn);

        using (FileStream FS = File.OpenRead(path))
        {
            int nsize;
            do
            {
                nsize = FS.Read(byBuffer, 0, byBuffer.Length);
                Zipout.Write(byBuffer, 0, nsize);
            }
            while (nsize > 0);
        }
    }

    public void UnZipFile()
    {
        using (ZipInputStream zipInput = new ZipInputStream(File.OpenRead(m_strFilePath + m_strUnZipFileName)))
        {
            zipInput.Password = m_strPassWord;

            ZipEntry pZipEntry;
            while ((pZipEntry = zipInput.GetNextEntry()) != null)
            {
                if (IsInsideFilePath(pZipEntry.Name) == false)
                {
                    continue;
                }

                string strDirectoryName = Path.GetDirectoryName(pZipEntry.Name);
                string strFileName = Path.GetFileName(pZipEntry.Name);

                if (strDirectoryName.Length > 0)
                {
                    Directory.CreateDirectory(m_strFilePath + strDirectoryName);
                }

                if (strFileName != String.Empty)
                {
                    using (FileStream pFileStream = File.Create(m_strFilePath + pZipEntry.Name))
                    {
                        int nSize = 2048;
                        byte[] byData = new byte[2048];

                        while (true)
                        {
                            nSize = zipInput.Read(byData, 0, byData.Length);
                            if (nSize > 0)
                            {
                                pFileStream.Write(byData, 0, nSize);
                            }
                            else
                            {
                                break;
                            }
                        }
                        pFileStream.Close();
                    }
                }
            }
        }
    }

    private bool IsInsideFilePath(string entryName)
    {
        string strBase = string.IsNullOrEmpty(m_strFilePath)
            ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar
            : Path.GetFullPath(m_strFilePath);
        string strTarget = Path.GetFullPath(m_strFilePath + entryName);
        return strTarget.StartsWith(strBase, StringComparison.Ordinal);
    }

    public static string ZipString(string sBuffer)
    {
#if UNITY_EDITOR
        return "";
#endif
        MemoryStream ms = null;
        BZip2OutputStream zip = null;

        try
        {
            ms = new MemoryStream();
            byte[] byData = Encoding.UTF8.GetBytes(sBuffer);
            int size = byData.Length;
            using (BinaryWriter br = new BinaryWriter(ms, Encoding.ASCII))
            {
                br.Write(size);
                zip = new BZip2OutputStream(ms);
                zip.Write(byData, 0, byData.Length);
                zip.Close();
                string strEncodeBase64 = Convert.ToBase64String(ms.ToArray());

                ms.Close();
                br.Close();

                return strEncodeBase64;
            }
        }
        finally
        {
            if (zip != null)
                zip.Dispose();
            if (ms != null)
                ms.Dispose();
        }

    }

    public static string UnzipString(string compbytes)
    {
#if UNITY_EDITOR
        return "";
#endif
        MemoryStream ms = null;
        BZip2InputStream zip = null;

        try
        {
            ms = new MemoryStream(Convert.FromBase64String(compbytes));
            using (BinaryReader br = new BinaryReader(ms, Encoding.ASCII))
            {
                int nOrg = br.ReadInt32();
                zip = new BZip2InputStream(ms);
                byte[] data = new byte[nOrg];
                zip.Read(data, 0, data.Length);
                zip.Close();
                ms.Close();

                string strUnzip = Encoding.UTF8.GetString(data);
                br.Close();

                return strUnzip;
            }
        }
        finally
        {
            if (zip != null)
                zip.Dispose();
            if (ms != null)
                ms.Dispose();
        }

    }

    public static byte[] ZipMemory(byte[] sBuffer)
    {
        MemoryStream ms = null;
        BZip2OutputStream zip = null;

        try
        {
            ms = new MemoryStream();
            int size = sBuffer.Length;
            using (BinaryWriter br = new BinaryWriter(ms, Encoding.ASCII))
            {
                br.Write(size);
                zip = new BZip2OutputStream(ms);
                zip.Write(sBuffer, 0, sBuffer.Length);
                zip.Close();
                ms.Close();
                br.Close();

                return ms.ToArray();
            }
        }
        finally
        {
            if (zip != null)
                zip.Dispose();
            if (ms != null)
                ms.Dispose();
        }

    }

    public static byte[] UnzipMemory(byte[] compbytes)
    {
        MemoryStream ms = null;
        BZip2InputStream zip = null;

        try
        {
            ms = new MemoryStream(compbytes);
            using (BinaryReader br = new BinaryReader(ms, Encoding.ASCII))
            {
                int nOrg = br.ReadInt32();
                zip = new BZip2InputStream(ms);
                byte[] data = new byte[nOrg];
                zip.Read(data, 0, data.Length);
                zip.Close();
                ms.Close();
                br.Close();

                return data;
            }
        }
        finally
        {
            if (zip != null)
                zip.Dispose();
            if (ms != null)
                ms.Dispose();
        }
    }
    public static byte[] Compress(byte[] data)
    {
        using(MemoryStream input = new MemoryStream(data))
        {
            using(MemoryStream output = new MemoryStream())
            {
                BZip2.Compress(input, output, false, 3);
                return output.ToArray();
            }
        }
    }
    public static byte[] Decompress(byte[] data)
    {
        using(MemoryStream input =  new MemoryStream(data))
        {
            using(MemoryStream output = new MemoryStream())
            {
                BZip2.Decompress(input, output, false);
                return output.ToArray();
            }
        }
    }

    public bool bExistFile
    {
        get { return m_bExistFile; }
        set { m_bExistFile = value; }
    }
    public string strUnZipFileName
    {
        get { return m_strUnZipFileName; }
        set { m_strUnZipFileName = value; }
    }
    public string strZipFileName
    {
        get { return m_strZipFileName; }
        set { m_strZipFileName = value; }
    }
  
    public string strPassWord
    {
        get { return m_strPassWord; }
        set { m_strPassWord = value; }
    }
    public string strFileName
    {
        get { return m_strFileName; }
        set { m_strFileName = value; }
    }
    public string strFilePath
    {
        get { return m_strFilePath; }
        set { m_strFilePath = value; }
    }
}
