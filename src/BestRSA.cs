using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WebCamActiveX
{
	public class BestRSA
	{
		private static string sRsaKey="<RSA_PRIVATE_KEY_XML_PLACEHOLDER>";

		/// <summary>
		/// 针对JS + JAVA加密方式，比较简单
		/// </summary>
		/// <param name="sEncrypt"></param>
		/// <returns></returns>
		public static string NewRSAEncrypt(string sEncrypt)
		{
			RSACryptoServiceProvider cspGetSymmetricKey = new RSACryptoServiceProvider();
			cspGetSymmetricKey.FromXmlString(sRsaKey);

			int cipherTextSize = cspGetSymmetricKey.KeySize / 8;
			int outputBlockSize = cipherTextSize - 11;

			byte[] dataToEncryptByteArray = new Byte[outputBlockSize];
			byte[] byteData = System.Text.Encoding.UTF8.GetBytes(sEncrypt);
			MemoryStream msInput = new MemoryStream(byteData);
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
			return Convert.ToBase64String(output);
		}

		public static byte[] NewRSAEncrypt(byte[] bytEncrypt)
		{
			RSACryptoServiceProvider cspGetSymmetricKey = new RSACryptoServiceProvider();
			cspGetSymmetricKey.FromXmlString(sRsaKey);

			int cipherTextSize = cspGetSymmetricKey.KeySize / 8;
			int outputBlockSize = cipherTextSize - 11;

			byte[] dataToEncryptByteArray = new Byte[outputBlockSize];
			byte[] byteData = bytEncrypt;
			MemoryStream msInput = new MemoryStream(byteData);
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
			byte[] cipherText = Convert.FromBase64String(sDecrypt);
			//分段解密用到的一段一段的数据(除最后一段)
			int cipherTextSize = cspGetSymmetricKey.KeySize / 8;
			byte[] decryptedDataByteArray = new Byte[cipherTextSize];
			MemoryStream msInput = new MemoryStream(cipherText); //用于读数据
			MemoryStream msOutput = new MemoryStream(); //用于写数据
			int readLen = msInput.Read(decryptedDataByteArray, 0, cipherTextSize);
			while (readLen > 0)
			{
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
			return Encoding.UTF8.GetString(output);
		}
	}
}
