/*
 * Declares P/Invoke entry points into the Windows crypt32 library for the data protection API,
 * with flag values for their dwFlags argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalvifen
{
    public class CryptoApi
    {
        // flags used for CryptProtectData
        public const Int32 FlagUiForbidden = 0x1;      // No prompt
        public const Int32 FlagLocalMachine = 0x4;      // LOCAL_MACHINE, all users

        /// <summary>
        /// Encrypts the input blob into the output blob. The two flags above can be combined, e.g.
        /// 0x5 for machine-wide protection without prompts. Returns false on failure.
        /// </summary>
        [DllImport("crypt32", CharSet = CharSet.Auto)]
        public static extern bool CryptProtectData(ref Slot pDataIn,
                                                   string szDataDescr,
                                                   ref Slot pOptionalEntropy,
                                                   IntPtr pvReserved,
                                                   IntPtr pPromptStruct,
                                                   Int32 dwFlags,
                                                   ref Slot pDataOut);

        /// <summary>
        /// Reverses CryptProtectData; the entropy passed must match the one used when protecting.
        /// </summary>
        [DllImport("crypt32", CharSet = CharSet.Auto)]
        public static extern bool CryptUnprotectData(ref Slot pDataIn,
                                                     StringBuilder szDataDescr,
                                                     ref Slot pOptionalEntropy,
                                                     IntPtr pvReserved,
                                                     IntPtr pPromptStruct,
                                                     Int32 dwFlags,
                                                     ref Slot pDataOut);
    }
}
