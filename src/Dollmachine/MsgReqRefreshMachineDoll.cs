/*
 * Carries a request made of two strings, a uid and a doll list, and encodes or decodes it as
 * protobuf. Decoding goes through Parser, which news up an instance and runs
 * MergeFrom(CodedInputStream) over the bytes. Encoding uses CalculateSize to size the output and
 * WriteTo to fill it, and both skip empty strings in the same way. Equality and hashing look only
 * at the two field values, so two separately built instances with the same strings are
 * interchangeable as dictionary keys.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgReqRefreshMachineDoll : pb::IMessage<MsgReqRefreshMachineDoll> {
    /// <summary>
    /// The parser calls this lambda to get a blank message for each parse.
    /// </summary>
    private static readonly pb::MessageParser<MsgReqRefreshMachineDoll> _parser = new pb::MessageParser<MsgReqRefreshMachineDoll>(() => new MsgReqRefreshMachineDoll());
    public static pb::MessageParser<MsgReqRefreshMachineDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 14 in LogonReflection's message list must be this message's declaration slot, or
      // reflection-based tools see the wrong fields.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[14]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqRefreshMachineDoll() {
    }

    /// <summary>
    /// Reference copies of immutable strings make the clone fully independent of the source.
    /// </summary>
    public MsgReqRefreshMachineDoll(MsgReqRefreshMachineDoll other) : this() {
      uid_ = other.uid_;
      dollList_ = other.dollList_;
    }

    public MsgReqRefreshMachineDoll Clone() {
      return new MsgReqRefreshMachineDoll(this);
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

    /// <summary>Field number for the "dollList" field.</summary>
    public const int DollListFieldNumber = 2;
    private string dollList_ = "";
    public string DollList {
      get { return dollList_; }
      set {
        // Rejecting null keeps the invariant that DollList is always a string, empty by default.
        dollList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqRefreshMachineDoll);
    }

    public bool Equals(MsgReqRefreshMachineDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      // An empty DollList and one that was never set compare equal, since both hold "".
      if (DollList != other.DollList) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // XOR makes the hash independent of field order; a message with both strings empty hashes to
      // 1.
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (DollList.Length != 0) hash ^= DollList.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Uid.Length != 0) {
        // Tag 10 marks field 1 as length-delimited; an empty Uid is omitted, which a reader
        // decodes back to "".
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (DollList.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(DollList);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (DollList.Length != 0) {
        // Uses the same conditions as WriteTo, so the size matches the bytes actually written; a
        // 10-character ASCII list adds 1 + 1 + 10 = 12.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DollList);
      }
      return size;
    }

    public void MergeFrom(MsgReqRefreshMachineDoll other) {
      if (other == null) {
        return;
      }
      // Values are taken from other only when non-empty, so a merge layers other's set fields over
      // this instance's fields.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.DollList.Length != 0) {
        DollList = other.DollList;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0 at the end of input; a second occurrence of tag 18 replaces
      // the first DollList.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            // ReadString decodes UTF-8 and goes through the setter, so the non-null invariant
            // holds after parsing.
            DollList = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
