/*
 * Represents a request with two string fields, uid and likelist, and moves it between object form
 * and protobuf bytes. Parser creates an empty instance and fills it through
 * MergeFrom(CodedInputStream). WriteTo emits the fields in field-number order, and CalculateSize
 * predicts the exact byte count WriteTo will produce. Empty strings count as unset everywhere:
 * they are not written, not hashed and not copied by MergeFrom(MsgReqLikeDoll).
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgReqLikeDoll : pb::IMessage<MsgReqLikeDoll> {
    private static readonly pb::MessageParser<MsgReqLikeDoll> _parser = new pb::MessageParser<MsgReqLikeDoll>(() => new MsgReqLikeDoll());
    public static pb::MessageParser<MsgReqLikeDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 2 selects this message from LogonReflection's descriptor list; a wrong index would
      // attach the wrong schema to reflection and to JSON formatting.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqLikeDoll() {
    }

    /// <summary>
    /// Both fields are immutable strings, so sharing references makes Clone an independent copy.
    /// </summary>
    public MsgReqLikeDoll(MsgReqLikeDoll other) : this() {
      uid_ = other.uid_;
      likelist_ = other.likelist_;
    }

    public MsgReqLikeDoll Clone() {
      return new MsgReqLikeDoll(this);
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

    /// <summary>Field number for the "likelist" field.</summary>
    public const int LikelistFieldNumber = 2;
    private string likelist_ = "";
    public string Likelist {
      get { return likelist_; }
      set {
        // Null is rejected here, which is what lets WriteTo, CalculateSize and GetHashCode read
        // Likelist.Length without a null check.
        likelist_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqLikeDoll);
    }

    public bool Equals(MsgReqLikeDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      // String != is an ordinal comparison, so likelists that differ only in case are unequal.
      if (Likelist != other.Likelist) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Likelist.Length != 0) hash ^= Likelist.GetHashCode();
      return hash;
    }

    public override string ToString() {
      // Renders the message as JSON text for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Likelist.Length != 0) {
        // Tag 18 is (2 << 3) | 2, meaning field 2 as a length-delimited string.
        output.WriteRawTag(18);
        output.WriteString(Likelist);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Likelist.Length != 0) {
        // A 300-character ASCII likelist costs 1 tag byte + 2 length-prefix bytes + 300 = 303,
        // because a length above 127 needs a second varint byte.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Likelist);
      }
      return size;
    }

    public void MergeFrom(MsgReqLikeDoll other) {
      if (other == null) {
        return;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Likelist.Length != 0) {
        // An empty Likelist in other leaves this one unchanged, so this merge can never clear a
        // field.
        Likelist = other.Likelist;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Skips the payload of any field number other than 1 or 2 according to its wire type,
            // so input carrying extra fields still parses.
            input.SkipLastField();
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            Likelist = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
