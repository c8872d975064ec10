// Stand-in for UnityEngine.Texture and Texture2D: a size and the image bytes it was given
// (LoadImage keeps them; nothing is decoded or drawn).
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture : Object
    {
        internal int m_iWidth;
        internal int m_iHeight;

        public int width { get { return m_iWidth; } }
        public int height { get { return m_iHeight; } }
    }

    public class Texture2D : Texture
    {
        internal byte[] m_btData = new byte[0];

        public Texture2D(int width, int height) { m_iWidth = width; m_iHeight = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public bool LoadImage(byte[] data)
        {
            m_btData = data == null ? new byte[0] : data;
            // a PNG gives its size in the IHDR chunk (big-endian width and height at 16 and 20)
            if (m_btData.Length >= 24 && m_btData[1] == 'P' && m_btData[2] == 'N' && m_btData[3] == 'G')
            {
                m_iWidth = (m_btData[16] << 24) | (m_btData[17] << 16) | (m_btData[18] << 8) | m_btData[19];
                m_iHeight = (m_btData[20] << 24) | (m_btData[21] << 16) | (m_btData[22] << 8) | m_btData[23];
            }
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return m_btData; }
    }
}
