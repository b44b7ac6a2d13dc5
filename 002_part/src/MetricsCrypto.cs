/*
 * Sets up an encrypted channel over a DataExchange in two request rounds, then encrypts every
 * later query and decrypts every later response. ExchangeKeys sends a fresh RSA public key;
 * BeginExchange reads the reply's session id, the server's RSA public key and the server's 3DES IV
 * and key encrypted to us; it then sends its own 3DES IV and key under the server's key. Both
 * halves are XORed into the shared tdesIV and tdesKey. Only after the second reply does
 * FinishExchange hook PreProcessQuery and PostProcessQuery, so Encrypt and Decrypt never run
 * before tdesKey and sessionId are set.
 */
using System.IO;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using MiniJSON;

internal class MetricsCrypto
{
    /// <summary>
    /// The constructor also stores this object back into dataEx.crypto, so the two objects refer to
    /// each other.
    /// </summary>
    private DataExchange dataEx;
    /// <summary>
    /// Parsed from the server's "SID" value and sent as "sid" in the second handshake message and
    /// in every encrypted query.
    /// </summary>
    private long sessionId;
    /// <summary>
    /// XOR of the client's and the server's IVs; stays null until BeginExchange has run.
    /// </summary>
    private byte[] tdesIV;
    private byte[] tdesKey;

    public MetricsCrypto(DataExchange dataEx)
    {
        this.dataEx = dataEx;
        dataEx.crypto = this;

        new DESCryptoServiceProvider().Clear();
    }

    public void ExchangeKeys(Action callback, Action<string> errorCallback)
    {
        // A new 2048-bit key pair is made for each exchange, and the lambda below carries it to
        // BeginExchange so its private half can decrypt the server's SYM value.
        RSACryptoServiceProvider rsaCrypto = new RSACryptoServiceProvider(2048);
        Dictionary<string, string> data = new Dictionary<string, string>
        {
            {"crypto", "1"},
            {"crypto_action", "pub"},
            {"key", EncodeRSAKey(rsaCrypto)}
        };
        dataEx.SendData<Dictionary<string, object>>(data, response => BeginExchange(response, callback, errorCallback, rsaCrypto), errorCallback);
    }

    /// <summary>
    /// Layout is one length byte, the exponent, then the modulus, with no modulus length because it
    /// fills the rest; a 3-byte exponent and a 256-byte modulus give 1 + 3 + 256 = 260 bytes before
    /// Base64.
    /// </summary>
    private string EncodeRSAKey(RSA rsaCrypto)
    {
        RSAParameters rsaParams = rsaCrypto.ExportParameters(false);

        MemoryStream data = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(data);

        // The single length byte limits the exponent to 255 bytes.
        writer.Write((byte)rsaParams.Exponent.Length);
        writer.Write(rsaParams.Exponent);
        writer.Write(rsaParams.Modulus);
        writer.Flush();
        data.Flush();

        return Convert.ToBase64String(data.ToArray());
    }

    private void BeginExchange(Dictionary<string, object> response, Action callback, Action<string> errorCallback, RSA rsaCrypto)
    {
        // A reply without "SID" stops the exchange before any session or key state is set.
        if (!response.ContainsKey("SID"))
        {
            if (errorCallback != null) errorCallback("Missing SID");
            return;
        }
        // A value that is not a numeric string makes this line throw rather than call
        // errorCallback.
        sessionId = long.Parse((string) response["SID"]);

        byte[] pke, pkn, sym;
        // Returns null when PKE, PKN or SYM is empty or not valid Base64.
        RSA otherRSA = CreateOtherRSA(response, errorCallback, out pke, out pkn, out sym);
        if (otherRSA == null)
        {
            if (errorCallback != null) errorCallback("Invalid crypto data");
            return;
        }

        TripleDESCryptoServiceProvider clientTDES = new TripleDESCryptoServiceProvider();
        // The server's modulus length sets the buffer size, so a 256-byte modulus gives a
        // 256-byte, zero-filled block ready for EncryptValue.
        byte[] my3DES = Encode3DES(clientTDES, pkn.Length);

        byte[] otherIV, otherKey;
        ExtractEncrypted3DES(rsaCrypto, sym, out otherIV, out otherKey);
        
        // XORBytes takes its length from the first argument, so the result has the client's sizes:
        // 8 bytes for the IV and 24 for the key with the provider's defaults; the server's parts
        // must be at least that long.
        tdesIV = XORBytes(clientTDES.IV, otherIV);
        tdesKey = XORBytes(clientTDES.Key, otherKey);

        byte[] encrypted3DES = otherRSA.EncryptValue(my3DES);

        Dictionary<string, string> data = new Dictionary<string, string>
        {
            {"crypto", "1"},
            {"crypto_action", "sym"},
            {"key", Convert.ToBase64String(encrypted3DES)},
            {"sid", sessionId.ToString()}
        };

        // The second reply's content is ignored; reaching FinishExchange only needs the request to
        // succeed.
        dataEx.SendData<object>(data, response2 => FinishExchange(callback), errorCallback);
    }

    /// <summary>
    /// The decrypted SYM bytes are read as an IV length, a key length, the IV and the key; with 8
    /// and 24, the IV is bytes 2–9 and the key is bytes 10–33.
    /// </summary>
    private void ExtractEncrypted3DES(RSA rsaCrypto, byte[] sym, out byte[] otherIV, out byte[] otherKey)
    {
        byte[] symDecrypted = rsaCrypto.DecryptValue(sym);

        byte ivLength = symDecrypted[0];
        byte keyLength = symDecrypted[1];

        otherIV = new byte[ivLength];
        otherKey = new byte[keyLength];
        Array.Copy(symDecrypted, 2, otherIV, 0, ivLength);
        Array.Copy(symDecrypted, 2 + ivLength, otherKey, 0, keyLength);
    }

    /// <summary>
    /// Writes the same layout that ExtractEncrypted3DES reads, then copies it into a zeroed array
    /// of rsaLength bytes; Array.Copy throws if the encoding is longer than rsaLength.
    /// </summary>
    private byte[] Encode3DES(TripleDES tdes, int rsaLength)
    {
        MemoryStream data = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(data);
        writer.Write((byte)tdes.IV.Length);
        writer.Write((byte)tdes.Key.Length);
        writer.Write(tdes.IV);
        writer.Write(tdes.Key);
        writer.Flush();
        data.Flush();

        byte[] rsaEncodable = data.ToArray();
        byte[] rsaEncoded = new byte[rsaLength];
        
        Array.Copy(rsaEncodable, rsaEncoded, rsaEncodable.Length);

        return rsaEncoded;
    }

    private RSA CreateOtherRSA(Dictionary<string, object> response, Action<string> errorCallback, out byte[] pke, out byte[] pkn, out byte[] sym)
    {
        if (!GetKeyComponentsFromResponse(response, errorCallback, out pke, out pkn, out sym))
        {
            return null;
        }

        // Only Exponent and Modulus are set, so the imported key is public-only and can only
        // encrypt.
        RSAParameters rsaParams = new RSAParameters();
        rsaParams.Exponent = pke;
        rsaParams.Modulus = pkn;

        RSACryptoServiceProvider rsaCrypto = new RSACryptoServiceProvider();
        rsaCrypto.ImportParameters(rsaParams);
        return rsaCrypto;
    }

    /// <summary>
    /// Returns false on an empty value or bad Base64; a missing key throws KeyNotFoundException and
    /// a non-string value throws InvalidCastException instead.
    /// </summary>
    private bool GetKeyComponentsFromResponse(Dictionary<string, object> response, Action<string> errorCallback, out byte[] pke, out byte[] pkn, out byte[] sym)
    {
        pke = null;
        pkn = null;
        sym = null;

        string pke64 = (string) response["PKE"];
        string pkn64 = (string) response["PKN"];
        string sym64 = (string) response["SYM"];

        if (string.IsNullOrEmpty(pke64) || string.IsNullOrEmpty(pkn64) || string.IsNullOrEmpty(sym64))
        {
            return false;
        }

        try
        {
            pke = Convert.FromBase64String(pke64);
            pkn = Convert.FromBase64String(pkn64);
            sym = Convert.FromBase64String(sym64);
        }
        catch (FormatException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// From here on, every query and response passing through dataEx goes through the two hooks.
    /// </summary>
    private void FinishExchange(Action callback)
    {
        dataEx.PreProcessQuery += PreProcessQuery;
        dataEx.PostProcessQuery += PostProcessQuery;
        if (callback != null) callback();
    }

    /// <summary>
    /// Runs each full input block through TransformBlock, then hands the remainder to
    /// TransformFinalBlock, where zero padding fills it out; 20 bytes with 8-byte blocks give 8 + 8
    /// + 8 = 24 bytes.
    /// </summary>
    private byte[] Encrypt(byte[] plainData)
    {
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Padding = PaddingMode.Zeros;

        ICryptoTransform transform = tdes.CreateEncryptor(tdesKey, tdesIV);
        MemoryStream outStream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(outStream);

        int ix = 0;
        int remain = plainData.Length;
        int blockSize = transform.InputBlockSize;
        // One 3DES block fits easily in the 1024-byte scratch buffer.
        byte[] scratch = new byte[1024];
        while ((remain - ix) >= blockSize)
        {
            int written = transform.TransformBlock(plainData, ix, blockSize, scratch, 0);
            writer.Write(scratch, 0, written);
            ix += written;
        }
        byte[] finalBlock = transform.TransformFinalBlock(plainData, ix, remain - ix);
        writer.Write(finalBlock);
        writer.Flush();
        outStream.Flush();
        transform.Dispose();
        tdes.Clear();

        return outStream.ToArray();
    }

    /// <summary>
    /// Uses the same block loop as Encrypt; PaddingMode.Zeros does not remove padding on
    /// decryption, so any trailing zero bytes stay in the output.
    /// </summary>
    private byte[] Decrypt(byte[] crypted)
    {
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        tdes.Padding = PaddingMode.Zeros;

        ICryptoTransform transform = tdes.CreateDecryptor(tdesKey, tdesIV);
        MemoryStream outStream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(outStream);

        int ix = 0;
        int remain = crypted.Length;
        int blockSize = transform.InputBlockSize;
        byte[] scratch = new byte[1024];
        while ((remain - ix) >= blockSize)
        {
            int written = transform.TransformBlock(crypted, ix, blockSize, scratch, 0);
            writer.Write(scratch, 0, written);
            ix += written;
        }
        byte[] finalBlock = transform.TransformFinalBlock(crypted, ix, remain - ix);
        writer.Write(finalBlock);
        writer.Flush();
        outStream.Flush();
        transform.Dispose();
        tdes.Clear();

        return outStream.ToArray();
    }

    private static byte[] XORBytes(byte[] b1, byte[] b2)
    {
        byte[] result = new byte[b1.Length];
        for (int i = 0; i < b1.Length; i++)
        {
            result[i] = (byte) (b1[i] ^ b2[i]);
        }
        return result;
    }

    /// <summary>
    /// Messages that already carry "crypto", like the handshake messages, pass through unchanged;
    /// any other message is replaced in place by a three-entry envelope of "crypto", "sid" and the
    /// Base64 ciphertext under "data".
    /// </summary>
    private void PreProcessQuery(IDictionary<string, string> data)
    {
        if (data.ContainsKey("crypto"))
        {
            return;
        }

        string json = Json.Serialize(data);
        // Encoding.ASCII turns each non-ASCII character into '?'.
        byte[] jsonBytes = Encoding.ASCII.GetBytes(json);

        byte[] cryptoBytes = Encrypt(jsonBytes);
        string cryptoBase64 = Convert.ToBase64String(cryptoBytes);

        data.Clear();
        data["crypto"] = "1";
        data["sid"] = sessionId.ToString();
        data["data"] = cryptoBase64;
    }

    /// <summary>
    /// Returns the response unchanged when it is not a dictionary, lacks "crypto" or "data", or
    /// "crypto" parses as false; otherwise it returns the JSON value decoded from the decrypted
    /// data.
    /// </summary>
    private object PostProcessQuery(object response)
    {
        Dictionary<string, object> jsonResponse = response as Dictionary<string, object>;
        if (jsonResponse == null || !jsonResponse.ContainsKey("crypto") || !jsonResponse.ContainsKey("data"))
        {
            return response;
        }
        // bool.Parse accepts "True" or "true" and throws on any other text.
        bool crypto = bool.Parse(jsonResponse["crypto"].ToString());
        if (!crypto)
        {
            return response;
        }

        string data = jsonResponse["data"].ToString();
        byte[] cryptoBytes = Convert.FromBase64String(data);
        byte[] dataBytes = Decrypt(cryptoBytes);
        string jsonData = Encoding.ASCII.GetString(dataBytes);
        return Json.Deserialize(jsonData);
    }
}
