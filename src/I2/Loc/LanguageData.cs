using UnityEngine;
using System;

namespace I2.Loc
{
    /// <summary>
    /// The values are distinct bits so they can be OR-combined. The default value 0 therefore means
    /// none of these flags are set.
    /// </summary>
    [Flags]
    public enum eLanguageDataFlags
    {
        DISABLED = 0x01, // Won't be loaded by default //	AKA: Disabled
        KEEP_LOADED = 0x02, // Will Keep the terms in memory after loaded. Multiple behaviours can load this flag.
        NOT_LOADED = 0x04, // This is not a parameter of LanguageData, but an extra option used for internal coding
    }

    /// <summary>
    /// The categories run from Zero to Plural in ascending order.
    /// </summary>
    public enum ePluralType
    {
        Zero,
        One,
        Two,
        Few,
        Many,
        Plural
    }
}
