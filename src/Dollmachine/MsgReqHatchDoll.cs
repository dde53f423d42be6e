/*
 * Models a request holding a uid, a name and an int32 time value, and reads and writes it in
 * protobuf binary form. Properties are set first, then CalculateSize and WriteTo produce bytes
 * that omit empty strings and a zero Time. Parser with MergeFrom(CodedInputStream) rebuilds a
 * message from such bytes. This code fixes no unit or range for Time; it is carried as a plain
 * signed integer.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgReqHatchDoll : pb::IMessage<MsgReqHatchDoll> {
    private static readonly pb::MessageParser<MsgReqHatchDoll> _parser = new pb::MessageParser<MsgReqHatchDoll>(() => new MsgReqHatchDoll());
    public static pb::MessageParser<MsgReqHatchDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looked up by position in LogonReflection's descriptor; this descriptor is what reflection
      // and the JSON output in ToString rely on.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[6]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqHatchDoll() {
    }

    public MsgReqHatchDoll(MsgReqHatchDoll other) : this() {
      uid_ = other.uid_;
      name_ = other.name_;
      // All three fields are immutable strings or ints, so this is a complete copy.
      time_ = other.time_;
    }

    public MsgReqHatchDoll Clone() {
      return new MsgReqHatchDoll(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    private string uid_ = "";
    public string Uid {
      get { return uid_; }
      set {
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    private string name_ = "";
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "time" field.</summary>
    public const int TimeFieldNumber = 3;
    private int time_;
    public int Time {
      get { return time_; }
      set {
        // There is no range check; any int, including a negative one, is stored.
        time_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqHatchDoll);
    }

    public bool Equals(MsgReqHatchDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      if (Name != other.Name) return false;
      // Time 0 and an unset Time compare equal, since both hold 0.
      if (Time != other.Time) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      // Each non-default field is XORed into a seed of 1.
      if (Time != 0) hash ^= Time.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Time != 0) {
        // 24 is field 3 as a varint: (3 << 3) | 0.
        output.WriteRawTag(24);
        output.WriteInt32(Time);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Time != 0) {
        // Time 300 encodes as a 2-byte varint and adds 1 + 2 = 3 bytes; any negative Time adds 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Time);
      }
      return size;
    }

    public void MergeFrom(MsgReqHatchDoll other) {
      if (other == null) {
        return;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      // A zero in the source is skipped, so merging cannot reset Time to 0.
      if (other.Time != 0) {
        Time = other.Time;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Tags combine field number and wire type, so field 3 sent with another wire type (for
        // example tag 26) falls to default and is skipped.
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 24: {
            Time = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
