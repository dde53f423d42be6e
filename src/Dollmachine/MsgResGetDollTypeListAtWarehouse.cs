/*
 * Holds a response with an integer error code and a type-list string, and converts it to and from
 * protobuf. Parsing runs through Parser and MergeFrom(CodedInputStream), which read tag 8 into
 * Errcode and tag 18 into TypeList. Serialization uses CalculateSize for the byte count and
 * WriteTo for the bytes, with identical skip rules. The string is carried as one opaque value;
 * nothing here splits or checks its contents.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgResGetDollTypeListAtWarehouse : pb::IMessage<MsgResGetDollTypeListAtWarehouse> {
    /// <summary>
    /// A new empty message is made by this lambda for each parse.
    /// </summary>
    private static readonly pb::MessageParser<MsgResGetDollTypeListAtWarehouse> _parser = new pb::MessageParser<MsgResGetDollTypeListAtWarehouse>(() => new MsgResGetDollTypeListAtWarehouse());
    public static pb::MessageParser<MsgResGetDollTypeListAtWarehouse> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 21 into LogonReflection's message list must be this message's declaration position.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[21]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgResGetDollTypeListAtWarehouse() {
    }

    public MsgResGetDollTypeListAtWarehouse(MsgResGetDollTypeListAtWarehouse other) : this() {
      errcode_ = other.errcode_;
      // Shares the immutable TypeList string reference; Clone relies on this copy.
      typeList_ = other.typeList_;
    }

    public MsgResGetDollTypeListAtWarehouse Clone() {
      return new MsgResGetDollTypeListAtWarehouse(this);
    }

    /// <summary>Field number for the "errcode" field.</summary>
    public const int ErrcodeFieldNumber = 1;
    private int errcode_;
    public int Errcode {
      get { return errcode_; }
      set {
        errcode_ = value;
      }
    }

    /// <summary>Field number for the "typeList" field.</summary>
    public const int TypeListFieldNumber = 2;
    private string typeList_ = "";
    public string TypeList {
      get { return typeList_; }
      set {
        // The only field that can reject input: assigning null throws ArgumentNullException.
        typeList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgResGetDollTypeListAtWarehouse);
    }

    public bool Equals(MsgResGetDollTypeListAtWarehouse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Errcode != other.Errcode) return false;
      // Empty and unset TypeList compare equal, since both are "".
      if (TypeList != other.TypeList) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Errcode != 0) hash ^= Errcode.GetHashCode();
      // Skipping default fields keeps the hash consistent with Equals for messages that differ
      // only in being unset versus default.
      if (TypeList.Length != 0) hash ^= TypeList.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Errcode != 0) {
        output.WriteRawTag(8);
        // WriteInt32 writes the varint form of Errcode after tag 8.
        output.WriteInt32(Errcode);
      }
      if (TypeList.Length != 0) {
        output.WriteRawTag(18);
        // Tag 18 marks field 2 as length-delimited; the length prefix precedes the UTF-8 bytes.
        output.WriteString(TypeList);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Errcode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Errcode);
      }
      if (TypeList.Length != 0) {
        // A 5-character ASCII TypeList adds 1 + 1 + 5 = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TypeList);
      }
      return size;
    }

    public void MergeFrom(MsgResGetDollTypeListAtWarehouse other) {
      if (other == null) {
        return;
      }
      if (other.Errcode != 0) {
        Errcode = other.Errcode;
      }
      // A non-empty TypeList in other replaces this one completely; strings are not concatenated.
      if (other.TypeList.Length != 0) {
        TypeList = other.TypeList;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Loops until ReadTag returns 0 at the end of input; the last occurrence of a tag wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown fields are skipped by wire type and lost on re-serialization.
            input.SkipLastField();
            break;
          case 8: {
            Errcode = input.ReadInt32();
            break;
          }
          case 18: {
            TypeList = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
