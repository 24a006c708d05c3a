/*
 * Holds the program's settings for image flip, photo size, crop bounds, temp folder and upload
 * chunk size as static properties backed by the Windows registry. Every property reads and writes
 * one named value under a fixed subkey of HKEY_CURRENT_USER. Getters go through GetInt or
 * GetString, which return the given default when the key or value is missing or cannot be
 * converted, so reads do not throw. Setters write straight away through SetValue, which creates
 * the subkey if needed.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace WebCamActiveX
{
    public class SysSet
    {
        /// <summary>
        /// 图像翻转方式
        /// 0:不翻转   1:镜像  2:水平翻转  3:镜像加水平翻转
        /// 默认为0
        /// </summary>
        public static int iImgFilp
        {
            get { return GetInt("iImgFilp", 0); }
            set { SetValue("iImgFilp", value); }
        }

        /// <summary>
        /// -1：自动控制照片质量在1M以下
        /// 0：原分辨率大小 
        /// 1：最大800*600 2：最大1024*768
        /// 默认为：0
        /// </summary>
        public static int iPicSize
        {
            get { return GetInt("iPicSize", 0); }
            set { SetValue("iPicSize", value); }
        }

        /// <summary>
        /// 裁减图像 X轴开始值
        /// -1:做任何操作  0:表示不裁减
        /// 如果是-1 ,其它3个值可不管值是多少
        /// </summary>
        public static int iCutBeginX
        {
            get { return GetInt("iCutBeginX", 0); }
            set { SetValue("iCutBeginX", value); }
        }
        /// <summary>
        /// 裁减图像 X轴结束值
        /// </summary>
        public static int iCutEndX
        {
            get { return GetInt("iCutEndX", 0); }
            set { SetValue("iCutEndX", value); }
        }
        /// <summary>
        /// 裁减图像 Y轴开始值
        /// </summary>
        public static int iCutBeginY
        {
            get { return GetInt("iCutBeginY", 0); }
            set { SetValue("iCutBeginY", value); }
        }
        /// <summary>
        /// 裁减图像 Y轴结束值
        /// </summary>
        public static int iCutEndY
        {
            get { return GetInt("iCutEndY", 0); }
            set { SetValue("iCutEndY", value); }
        }

        /// <summary>
        /// 临时目录
        /// 在指定路径要写权限
        /// 默认为系统TEMP目录
        /// </summary>
        public static string sTempDir
        {
            // When no value is stored, the current system temp path is used.
            get { return GetString("BestTempDir", System.IO.Path.GetTempPath()); }
            set { SetValue("BestTempDir", value); }
        }
        /// <summary>
        /// 服务器上传块大小
        /// 默认512*1024b
        /// </summary>
        public static int iUpByteCount
        {
            // 524288 is 512 × 1024 bytes.
            get { return GetInt("iUpByteCount", 524288); }
            set { SetValue("iUpByteCount", value); }
        }
        /// <summary>
        /// Any exception from reading or ToString gives the default instead.
        /// </summary>
        private static string GetString(string sKey, string sDefaultValue)
        {
            try
            {
                return ReadReg(sKey, sDefaultValue).ToString();
            }
            catch
            {
                return sDefaultValue;
            }
        }
        /// <summary>
        /// Convert.ToInt32 accepts a stored DWORD or a numeric string; a value such as "abc" throws
        /// FormatException here, which is caught, so the caller gets the default, e.g. 0 for
        /// iPicSize.
        /// </summary>
        private static int GetInt(string sKey, int iDefaultValue)
        {
            try
            {
                return Convert.ToInt32(ReadReg(sKey, iDefaultValue));
            }
            catch
            {
                return iDefaultValue;
            }
        }
        private static object ReadReg(string RegName, object DefaultValue)
        {
            // OpenSubKey returns null if the subkey does not exist yet; the GetValue call below
            // then throws, and the catch returns the default.
            RegistryKey _reg = Registry.CurrentUser.OpenSubKey("Software\\Calteza\\WebCam");
            try
            {
                return _reg.GetValue(RegName, DefaultValue);
            }
            catch
            {
                return DefaultValue;
            }
            finally
            {
                // Closes the key on every path, including the early return and the catch.
                if (_reg != null) _reg.Close();
            }
        }
        private static void SetValue(string sKey, object oValue)
        {
            // CreateSubKey opens the subkey, creating it first if needed, so a first write works
            // on a fresh profile.
            RegistryKey _reg = Registry.CurrentUser.CreateSubKey("Software\\Calteza\\WebCam");
            // The stored registry type follows the runtime type: int properties are written as
            // DWORD and strings as REG_SZ.
            _reg.SetValue(sKey, oValue);
            _reg.Close();
        }
    }
}
