/*
 * Writes bytes to a file, leaving an existing file alone unless overwrite is set.
 */
using System.IO;

public class Utils
{
    public static void ByteArrayToFile(string path, bool overwrite, byte[] bytes)
    {
        if (overwrite || !File.Exists(path))
        {
            File.WriteAllBytes(path, bytes);
        }
    }
}
