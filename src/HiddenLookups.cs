using System.Text;

namespace RemoteplayUI
{
    /// <summary>
    /// The code reads some of its own numbers and strings through these lookups, whose tables are
    /// not part of this project. Each member gives back what it is handed: the number itself, or
    /// the id (or name) as text. Nothing here decodes or holds a table.
    /// </summary>
    public static class ConstantTable
    {
        public static int Int(int id)
        {
            return id;
        }

        public static float Float(int id)
        {
            return id;
        }
    }

    public static class StringTable
    {
        public static string Get(int id)
        {
            return id.ToString();
        }
    }

    public static class bs
    {
        public static int bwr(int id)
        {
            return id;
        }
    }

    public static class bp
    {
        public static string bwo(int id)
        {
            return id.ToString();
        }
    }

    public static class 多言語対応KeyTable
    {
        public static readonly byte[] MSGothicBytes = Encoding.UTF8.GetBytes(nameof(MSGothicBytes));
    }

    public class Utf8ToUnicode
    {
        public string Convert_Utf8_To_Unicode(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
