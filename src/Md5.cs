/*
 * Hashes byte arrays, strings and whole files with MD5, either as raw 16-byte digests or as
 * lowercase hex text, and checks data against an expected digest. The byte, string and file entry
 * points all funnel into getMd5Hash(byte[]), and the text forms pass that digest through
 * HashToString. Each verify method recomputes the digest and compares it. Empty or null input,
 * missing files and read errors log a message and yield null, which the verify methods turn into
 * false.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

public static class MD5
{
    #region 明文
    /// <summary>
    /// Creates a new provider on each call and returns its 16-byte digest of the whole buffer.
    /// </summary>
    public static byte[] getMd5Hash(byte[] input) 
    {
        if(input == null || input.Length == 0)
        {
            Debug.Log("Can't compute md5 for empty buffer.");
            return null;
        }

        System.Security.Cryptography.MD5CryptoServiceProvider md5CryptoServiceProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] md5Hash = md5CryptoServiceProvider.ComputeHash(input);
        return md5Hash;
    }

    public static byte[] getMd5Hash(string input)
    {
        if(string.IsNullOrEmpty(input))
        {
            Debug.Log("Can't compute md5 for empty string.");
            return null;
        }
        // Text becomes bytes through Encoding.Default, so a string's digest matches one computed
        // elsewhere only where the same byte encoding is used.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(input); 

        return getMd5Hash(bytes);
    }

    public static byte[] getMd5HashForFile(string filePath)
    {
        if(!File.Exists(filePath))
        {
            Debug.Log("Can't compute md5 for an unexists file.");
            return null;
        }
        try 
        {
            // Reads the whole file into memory before hashing; read failures are logged and
            // reported as null rather than thrown.
            byte[] buffer = File.ReadAllBytes(filePath);

            return getMd5Hash(buffer);
        }   
        catch (Exception exc)
        {
            Debug.LogError (exc.ToString ());
            return null;
        }
    }
    #endregion

    #region 验证
    public static bool verifyMd5Hash(byte[] input, byte[] md5Hash)
    {
        byte[] md5 = getMd5Hash(input);
        if(md5 == null)
        {
            return false;
        }

        // Compares byte by byte, so the lengths must match as well as the contents.
        return md5.SequenceEqual(md5Hash);
    }

    public static bool verifyMd5Hash(string input, byte[] md5Hash)
    {
        byte[] md5 = getMd5Hash(input);
        if(md5 == null)
        {
            return false;
        }
        
        return md5.SequenceEqual(md5Hash);
    }

    public static bool verifyMd5HashForFile(string filePath, byte[] md5Hash)
    {
        byte[] md5 = getMd5HashForFile(filePath);
        if(md5 == null)
        {
            return false;
        }
        
        return md5.SequenceEqual(md5Hash);
    }
    #endregion

    #region 文本
    public static string getMd5String(byte[] input)
    {
        if(input == null || input.Length == 0)
        {
            Debug.Log("Can't compute md5 for empty buffer.");
            return null;
        }

        // The input was already checked above, so this digest is never null here.
        byte[] md5Hash = getMd5Hash(input);
        string md5String = HashToString(md5Hash);

        return md5String;
    }

    public static string getMd5String(string input) 
    {
        if(string.IsNullOrEmpty(input))
        {
            Debug.Log("Can't compute md5 for empty string.");
            return null;
        }

        byte[] md5Hash = getMd5Hash(input);
        string md5String = HashToString(md5Hash);

        return md5String;
    }

    public static string getMd5StringForFile(string filePath)
    {
        // A missing or unreadable file gives a null digest, which HashToString passes through as
        // null.
        byte[] md5Hash = getMd5HashForFile(filePath);
        return HashToString(md5Hash);
    }
    #endregion

    #region 验证
    public static bool verifyMd5String(byte[] input, string md5String)
    {
        string md5 = getMd5String(input);
        if(string.IsNullOrEmpty(md5))
        {
            return false;
        }
        // Case is ignored so uppercase hex, such as BitConverter output, matches the lowercase
        // text that HashToString produces.
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        return (comparer.Compare(md5, md5String) == 0);
    }

    public static bool verifyMd5String(string input, string md5String)
    {
        string md5 = getMd5String(input);
        if(string.IsNullOrEmpty(md5))
        {
            return false;
        }
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;
        
        return (comparer.Compare(md5, md5String) == 0);
    }

    public static bool verifyMd5StringForFile(string filePath, string md5String)
    {
        string md5 = getMd5StringForFile(filePath);
        if(string.IsNullOrEmpty(md5))
        {
            return false;
        }
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;
        
        return (comparer.Compare(md5, md5String) == 0);
    }
    #endregion

    /// <summary>
    /// Returns null for a null digest instead of throwing.
    /// </summary>
    public static string HashToString(byte[] md5Hash)
    {
        if(md5Hash == null)
        {
            return null;
        }

        // Each byte becomes two lowercase hex digits, for example 0x0A becomes "0a", so a 16-byte
        // digest yields 32 characters and the capacity covers that.
        var builder = new StringBuilder(md5Hash.Length * 2 + 1);
        for(int index = 0; index < md5Hash.Length; index++)
        {
            builder.Append(md5Hash[index].ToString("x2"));
        }

        return builder.ToString();
    }

    public static byte[] StringToHash(string md5String)
    {
        Debug.LogError("Unimplement method MD5.StringToHash.");
        throw 
            new NotImplementedException("Unimplement method MD5.StringToHash.");
    }
}
