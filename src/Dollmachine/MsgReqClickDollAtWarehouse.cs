/*
 * Models a request with a uid, a doll name and an int32 doll ID, and serializes it in protobuf
 * binary form. A message is built by setting properties, measured by CalculateSize and written by
 * WriteTo, which both skip empty strings and a zero ID. Reading goes through Parser and
 * MergeFrom(CodedInputStream). Because zero is never written, a DollID of 0 and an absent ID look
 * the same on the wire.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgReqClickDollAtWarehouse : pb::IMessage<MsgReqClickDollAtWarehouse> {
    /// <summary>
    /// A shared parser whose factory starts each parse from a new empty instance.
    /// </summary>
    private static readonly pb::MessageParser<MsgReqClickDollAtWarehouse> _parser = new pb::MessageParser<MsgReqClickDollAtWarehouse>(() => new MsgReqClickDollAtWarehouse());
    public static pb::MessageParser<MsgReqClickDollAtWarehouse> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index into the LogonReflection descriptor's message list; it must match this message's
      // position there.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[18]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqClickDollAtWarehouse() {
    }

    public MsgReqClickDollAtWarehouse(MsgReqClickDollAtWarehouse other) : this() {
      uid_ = other.uid_;
      dollName_ = other.dollName_;
      dollID_ = other.dollID_;
    }

    public MsgReqClickDollAtWarehouse Clone() {
      return new MsgReqClickDollAtWarehouse(this);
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

    /// <summary>Field number for the "dollName" field.</summary>
    public const int DollNameFieldNumber = 2;
    private string dollName_ = "";
    public string DollName {
      get { return dollName_; }
      set {
        dollName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "dollID" field.</summary>
    public const int DollIDFieldNumber = 3;
    private int dollID_;
    public int DollID {
      get { return dollID_; }
      set {
        // Any int is accepted, including zero and negatives; zero counts as unset when writing.
        dollID_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqClickDollAtWarehouse);
    }

    public bool Equals(MsgReqClickDollAtWarehouse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      if (DollName != other.DollName) return false;
      if (DollID != other.DollID) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (DollName.Length != 0) hash ^= DollName.GetHashCode();
      // DollID's hash joins the XOR only when it is nonzero, in line with the default rule used by
      // Equals and serialization.
      if (DollID != 0) hash ^= DollID.GetHashCode();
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
      if (DollName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(DollName);
      }
      if (DollID != 0) {
        // 24 is (field 3 << 3) | wire type 0, a varint.
        output.WriteRawTag(24);
        output.WriteInt32(DollID);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (DollName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DollName);
      }
      if (DollID != 0) {
        // A negative int32 is sign-extended to a 10-byte varint, so DollID -1 adds 1 + 10 = 11
        // bytes while DollID 5 adds 1 + 1 = 2.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DollID);
      }
      return size;
    }

    public void MergeFrom(MsgReqClickDollAtWarehouse other) {
      if (other == null) {
        return;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.DollName.Length != 0) {
        DollName = other.DollName;
      }
      // A zero source ID is treated as unset and does not overwrite the current DollID.
      if (other.DollID != 0) {
        DollID = other.DollID;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown fields are discarded rather than kept, so re-serializing a parsed message
            // drops them.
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
          case 24: {
            // A later occurrence of field 3 overwrites an earlier one.
            DollID = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
