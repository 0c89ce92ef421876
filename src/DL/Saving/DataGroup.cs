using System;

namespace DL.Saving
{
    /// <summary>A serialisable group of saved data, stored under "StructData". No fields are used yet.</summary>
    [Serializable]
    public struct DataGroup
    {
    }
}
