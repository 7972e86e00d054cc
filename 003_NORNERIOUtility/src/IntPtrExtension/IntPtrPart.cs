namespace NORNERIO.Utility.IntPtrExtension
{
    /// <summary>
    /// Which part of an IntPtr SafeEquals compares.
    /// </summary>
    public enum IntPtrPart
    {
        Full,
        LoWord,
        HiWord
    }
}
