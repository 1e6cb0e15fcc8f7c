/*
 * Contract for objects that write themselves to, and rebuild themselves from, the binary MsoIO
 * stream.
 */
namespace TalteRo {
    public interface MsoIOSerializable {
        void Serialize(MsoIOBinaryWriter writer);
        void Deserialize(MsoIOBinaryReader reader);
    }
}
