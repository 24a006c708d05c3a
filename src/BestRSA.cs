/*
 * Encrypts and decrypts data with one RSA key that is stored in the class as an XML string, in
 * blocks small enough for single RSA operations. Every method builds a fresh
 * RSACryptoServiceProvider, loads that key, and splits its input into fixed-size blocks. It
 * processes each block on its own and joins the results, then clears the provider. The two encrypt
 * overloads share one loop: the string overload adds UTF-8 encoding on the way in and Base64 on
 * the way out. The decrypt method reverses the string overload, so it expects Base64 text made of
 * whole cipher blocks.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WebCamActiveX
{
	public class BestRSA
	{
		/// <summary>
		/// XML key read by FromXmlString in all three methods; the decrypt path needs the private
		/// parts it carries, not just Modulus and Exponent.
		/// </summary>
		private static string sRsaKey="<RSAKeyValue><Modulus>i+6pGxcW/66RDziSSvCNfK/FSwx5e4usswcGb8vnb3c6n4/IJZms94NotYZwtYz6QBece9WuSCSdkbC6cvPUIyP3O8i6nmTk8eW+nX/zRLD6S5YNFOPQY5z8Kdjd3edGTtamYZkr18+qYhNnOOT6ww2u+m/shqAKLU3pTDodQLU=</Modulus><Exponent>AQAB</Exponent><P>xsSSD5O9SR1jBIUd953ZKnc90U9g2DkHCByrgeu8tKerPqhXF+ts3rUNnf6fdrcm6mw/B82wrdlmbFJ1rnGd4Q==</P><Q>tDk+pN4Xcq8e5kjh4KFu9bwkEi/fdPR994VKX2y8zy1b1pzzu6LgCNLjwRbU7zSr8vPLTAm9OD2rxpydcLx1VQ==</Q><DP>lmYkst6ySkGPK9th2nw411YUk21BtTopZOz0pUDvr65y990+0V2VKkrK+/KvTI+3RYgUhV4RQuqOAoa+fvl/YQ==</DP><DQ>pPB7F5I27Xu+EM4FA3tbPMS6UnbD0JruKjkvztOKnSWLFohAPKqc1RaE4LOPn3iaIdjjZyzGoxE2A6hUItgnnQ==</DQ><InverseQ>WcKkP9h+YOt5VEGVqemf9Gl26Q684vUyLbl3roqZglzAzqEiR3sSiMFx9Sln0Hk/XDshZ2/bFBt2sjK8UF03pg==</InverseQ><D>RY6n7rhmjUf4AWnshmXW3vD8kFauGHSQrxlB4Napv2Wz9VbidZZTPWHL7dfbNNPUHYHfHktUa7YPwTjpJXUAsI6vFMQrflqYtCk37BZNyLEqv0YrbE5IvYHYMdbLLuCjkbiVi11F96N2YzGvJ47FHS3WP1KmRflA1+tsEHDMDYE=</D></RSAKeyValue>";

		/// <summary>
		/// 针对JS + JAVA加密方式，比较简单
		/// </summary>
		/// <param name="sEncrypt"></param>
		/// <returns></returns>
		public static string NewRSAEncrypt(string sEncrypt)
		{
			RSACryptoServiceProvider cspGetSymmetricKey = new RSACryptoServiceProvider();
			cspGetSymmetricKey.FromXmlString(sRsaKey);

			// Modulus length in bytes, which is also the size of every cipher block; a 1024-bit
			// key gives 128.
			int cipherTextSize = cspGetSymmetricKey.KeySize / 8;
			// PKCS#1 v1.5 padding takes 11 bytes, so a 128-byte block holds at most 117 plaintext
			// bytes. For example, 300 input bytes are split 117, 117, 66 and give 3 × 128 = 384
			// output bytes.
			int outputBlockSize = cipherTextSize - 11;

			byte[] dataToEncryptByteArray = new Byte[outputBlockSize];
			byte[] byteData = System.Text.Encoding.UTF8.GetBytes(sEncrypt);
			MemoryStream msInput = new MemoryStream(byteData);
			MemoryStream msOutput = new MemoryStream();
			int readLen = msInput.Read(dataToEncryptByteArray, 0, outputBlockSize);
			while (readLen > 0)
			{
				// The buffer is reused between reads and the last read can be short, so only the
				// readLen bytes just read are copied out; otherwise stale bytes from the previous
				// block would be encrypted too.
				byte[] temp = new byte[readLen];
				System.Array.Copy(dataToEncryptByteArray, 0, temp, 0, readLen);
				// false selects PKCS#1 v1.5 padding rather than OAEP, which is what the 11-byte
				// allowance above assumes.
				byte[] encryptedDataByteArray = cspGetSymmetricKey.Encrypt(temp, false);
				msOutput.Write(encryptedDataByteArray, 0, encryptedDataByteArray.Length);
				readLen = msInput.Read(dataToEncryptByteArray, 0, outputBlockSize);
			}
			msInput.Close();
			byte[] output = msOutput.ToArray();
			msOutput.Close();
			cspGetSymmetricKey.Clear();
			// Empty input never enters the loop, so the result is an empty Base64 string.
			return Convert.ToBase64String(output);
		}

		/// <summary>
		/// Same block loop as the string overload, but takes and returns raw bytes with no UTF-8 or
		/// Base64 step.
		/// </summary>
		public static byte[] NewRSAEncrypt(byte[] bytEncrypt)
		{
			RSACryptoServiceProvider cspGetSymmetricKey = new RSACryptoServiceProvider();
			cspGetSymmetricKey.FromXmlString(sRsaKey);

			int cipherTextSize = cspGetSymmetricKey.KeySize / 8;
			int outputBlockSize = cipherTextSize - 11;

			byte[] dataToEncryptByteArray = new Byte[outputBlockSize];
			MemoryStream msInput = new MemoryStream(bytEncrypt);
			MemoryStream msOutput = new MemoryStream();
			int readLen = msInput.Read(dataToEncryptByteArray, 0, outputBlockSize);
			while (readLen > 0)
			{
				byte[] temp = new byte[readLen];
				System.Array.Copy(dataToEncryptByteArray, 0, temp, 0, readLen);
				byte[] encryptedDataByteArray = cspGetSymmetricKey.Encrypt(temp, false);
				msOutput.Write(encryptedDataByteArray, 0, encryptedDataByteArray.Length);
				readLen = msInput.Read(dataToEncryptByteArray, 0, outputBlockSize);
			}
			msInput.Close();
			byte[] output = msOutput.ToArray();
			msOutput.Close();
			cspGetSymmetricKey.Clear();
			return output;
		}

		public static string NewRSADecrypt(string sDecrypt)
		{
			RSACryptoServiceProvider cspGetSymmetricKey = new RSACryptoServiceProvider();
			cspGetSymmetricKey.FromXmlString(sRsaKey);
			// Throws FormatException if the text is not valid Base64.
			byte[] cipherText = Convert.FromBase64String(sDecrypt);
			//分段解密用到的一段一段的数据(除最后一段)
			int cipherTextSize = cspGetSymmetricKey.KeySize / 8;
			// Decryption reads whole cipher blocks, each one modulus length long, matching what
			// the encrypt loop wrote.
			byte[] decryptedDataByteArray = new Byte[cipherTextSize];
			MemoryStream msInput = new MemoryStream(cipherText); //用于读数据
			MemoryStream msOutput = new MemoryStream(); //用于写数据
			int readLen = msInput.Read(decryptedDataByteArray, 0, cipherTextSize);
			while (readLen > 0)
			{
				// A final chunk shorter than a full block is passed to Decrypt as is, where it
				// fails; input must be an exact multiple of the block size.
				byte[] temp = new byte[readLen];
				System.Array.Copy(decryptedDataByteArray, 0, temp, 0, readLen);
				//调用非对称算法解密被成功加密后赋给一传递过来的已经过实例化了的数组对象
				byte[] originalDataByteArray = cspGetSymmetricKey.Decrypt(temp, false);
				msOutput.Write(originalDataByteArray, 0, originalDataByteArray.Length); //写数据到原始数据的缓存中
				readLen = msInput.Read(decryptedDataByteArray, 0, cipherTextSize);
			}
			msInput.Close();
			byte[] output = msOutput.ToArray();
			msOutput.Close();
			cspGetSymmetricKey.Clear();
			// Joined plaintext blocks are decoded as UTF-8, the inverse of the string encrypt
			// overload.
			return Encoding.UTF8.GetString(output);
		}
	}
}
