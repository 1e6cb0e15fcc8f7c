namespace TalteRo
{
    /// <summary>
    /// Types implementing this must read fields back in the same order Serialize writes them.
    /// </summary>
    public interface MsoIOSerializable
    {
        void Serialize(MsoIOBinaryWriter writer);
        void Deserialize(MsoIOBinaryReader reader);
    }
}
