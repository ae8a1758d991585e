/*
 * Declares the kernel32 GetProductInfo function and the product type values it returns through its
 * out parameter. The caller passes the OS major and minor version and the service pack major and
 * minor version, and the function returns false on failure. SuppressUnmanagedCodeSecurity skips
 * the per-call security stack walk for these imports.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Vallalia.Common.Ui.Utils
{
    [SuppressUnmanagedCodeSecurity]
    public static class SafeNativeMethods
    {
        /// <summary>
        /// The members are Win32 product type codes and are not sequential; for example
        /// Professional is 0x30 while Ultimate is 0x01, so compare by exact value, never by range.
        /// </summary>
        [Serializable]
        public enum ProductType
        {
            ProductProfessional = 0x00000030,
            ProductHomePremium = 0x00000003,
            ProductHomeBasic = 0x00000002,
            ProductEnterprise = 0x00000004,
            ProductBusiness = 0x00000006,
            ProductStarter = 0x0000000B,
            ProductClusterServer = 0x00000012,
            ProductDatacenterServer = 0x00000008,
            ProductDatacenterServerCore = 0x0000000C,
            ProductEnterpriseServer = 0x0000000A,
            ProductEnterpriseServerCore = 0x0000000E,
            ProductEnterpriseServerIa64 = 0x0000000F,
            ProductSmallbusinessServer = 0x00000009,
            ProductSmallbusinessServerPremium = 0x00000019,
            ProductStandardServer = 0x00000007,
            ProductStandardServerCore = 0x0000000D,
            ProductUltimate = 0x00000001,
            ProductWebServer = 0x00000011
        }
        [DllImport("kernel32.dll")]
        public static extern bool GetProductInfo(
            Int32 osMajorVersion,
            Int32 osMinorVersion,
            Int32 spMajorVersion,
            Int32 spMinorVersion,
            out ProductType returnedProductType);
    }
}
