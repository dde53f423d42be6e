/*
 * Models a request of two strings, a uid and a doll name, and converts it to and from protobuf
 * binary encoding. Only non-empty strings reach the wire, and CalculateSize must return exactly
 * what WriteTo emits. Reading creates an instance through Parser and fills it with
 * MergeFrom(CodedInputStream), while MergeFrom(other) overlays another in-memory message under the
 * same rule.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgReqGetDollTypeListAtWarehouse : pb::IMessage<MsgReqGetDollTypeListAtWarehouse> {
    /// <summary>
    /// A factory-backed parser; each call parses into a new object.
    /// </summary>
    private static readonly pb::MessageParser<MsgReqGetDollTypeListAtWarehouse> _parser = new pb::MessageParser<MsgReqGetDollTypeListAtWarehouse>(() => new MsgReqGetDollTypeListAtWarehouse());
    public static pb::MessageParser<MsgReqGetDollTypeListAtWarehouse> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[20]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqGetDollTypeListAtWarehouse() {
    }

    public MsgReqGetDollTypeListAtWarehouse(MsgReqGetDollTypeListAtWarehouse other) : this() {
      // Fields are copied directly rather than through the setters; the source's setters already
      // kept them non-null.
      uid_ = other.uid_;
      dollName_ = other.dollName_;
    }

    public MsgReqGetDollTypeListAtWarehouse Clone() {
      return new MsgReqGetDollTypeListAtWarehouse(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    private string uid_ = "";
    public string Uid {
      get { return uid_; }
      set {
        // Null is rejected with ArgumentNullException, and the empty string is the unset value.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "dollName" field.</summary>
    public const int DollNameFieldNumber = 2;
    private string dollName_ = "";
    public string DollName {
      get { return dollName_; }
      set {
        dollName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqGetDollTypeListAtWarehouse);
    }

    public bool Equals(MsgReqGetDollTypeListAtWarehouse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same-reference shortcut avoids the field comparisons.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      if (DollName != other.DollName) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      // With Uid "a" and DollName "a", the two identical hashes cancel under XOR and leave 1.
      if (DollName.Length != 0) hash ^= DollName.GetHashCode();
      return hash;
    }

    public override string ToString() {
      // Gives a JSON rendering meant for logs and debugging, not for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (DollName.Length != 0) {
        // 18 marks field 2 as length-delimited: (2 << 3) | 2.
        output.WriteRawTag(18);
        output.WriteString(DollName);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (DollName.Length != 0) {
        // A 200-byte DollName needs a 2-byte length prefix, so it adds 1 + 2 + 200 = 203 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DollName);
      }
      return size;
    }

    public void MergeFrom(MsgReqGetDollTypeListAtWarehouse other) {
      if (other == null) {
        return;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.DollName.Length != 0) {
        // A non-empty source name replaces the current one; it is never appended.
        DollName = other.DollName;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Skips any field other than 1 and 2, whatever its wire type.
            input.SkipLastField();
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            DollName = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
