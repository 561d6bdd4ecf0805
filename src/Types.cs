using System;
using System.Runtime.InteropServices;

namespace MelleLor
{
    /// <summary>
    /// What the reply being waited for belongs to.
    /// </summary>
    enum ExpectedResponses
    {
        NoResponse = 0,
        PCResponse = 1,
        MCResponse = 2,
        PFCResponse = 3,
        LTCResponse = 4,
        PDResponse = 5
    }

    /// <summary>
    /// What actionTimer_Tick does when the action timer fires.
    /// </summary>
    enum TimerActions
    {
        TimerNone,
        TimerGetSettings,
        TimerGetSettingsInfo,
        TimerGetUssd,
        TimerGetPNsStart,
        TimerSaveNextPNs,
        TimerDeleteNextPNs,
        TimerMeasureOpInterval,
        TimerMeasureOpInterval1,
        TimerMeasureOpInterval2,
        TimerSyncStart
    }

    public enum ExchPNResult
    {
        Unknown,
        OK,
        False
    }

    enum RC4000_AuthResult
    {
        AuthNone,
        AuthOK,
        AuthWrong,
        AuthCancelled
    }

    /// <summary>
    /// Columns of the main list.
    /// </summary>
    enum Columns
    {
        PHONE_NUMBER = 0,
        ADDED = 2
    }

    /// <summary>
    /// The list's numbers joined by tabs, to match against what is read from the device.
    /// </summary>
    class PnArray
    {
        public string pns;

        public PnArray(int count)
        {
            pns = "";
        }
    }

    /// <summary>
    /// A row of the list as the duplicate removal sorts it; rows compare by TrimmedNumber.
    /// </summary>
    class LItem : IComparable<LItem>
    {
        public string Name { get; set; }
        public string TrimmedNumber { get; set; }
        public string PhoneNumber { get; set; }
        public int Index { get; set; }

        public int CompareTo(LItem other)
        {
            return String.Compare(TrimmedNumber, other.TrimmedNumber, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// A firmware image as ReadFirmwareFile gives it: the decrypted image (null when a block's
    /// checksum is wrong), the RC4 seed and the decrypted checksum table.
    /// </summary>
    struct firm_data
    {
        public byte[] hex;
        public byte[] seed;
        public byte[] crc;
    }

    /// <summary>
    /// RC4 state: the permutation and the two indexes.
    /// </summary>
    unsafe struct rc4_key
    {
        public fixed byte state[256];
        public byte x;
        public byte y;
    }
}
