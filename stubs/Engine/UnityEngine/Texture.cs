// Stand-in for UnityEngine.Texture and Texture2D: the image bytes it was given (LoadImage keeps
// them; nothing is decoded or drawn).
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal byte[] m_btData = new byte[0];

        internal Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }

        public bool LoadImage(byte[] data)
        {
            m_btData = data == null ? new byte[0] : data;
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return m_btData; }
    }
}
