/*
 * Holds a response with an integer error code, a boolean flag and a doll name, and converts it
 * between objects and protobuf bytes. Parser feeds bytes into MergeFrom(CodedInputStream), which
 * matches tags 8, 16 and 26 to the three fields. WriteTo writes them in the same order, and
 * CalculateSize mirrors WriteTo's conditions so the two byte counts agree. A zero error code, a
 * false flag and an empty name are treated as absent throughout: they are not written, hashed or
 * merged.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgResCatchDoll : pb::IMessage<MsgResCatchDoll> {
    /// <summary>
    /// Each parse starts from a new empty instance produced by this lambda.
    /// </summary>
    private static readonly pb::MessageParser<MsgResCatchDoll> _parser = new pb::MessageParser<MsgResCatchDoll>(() => new MsgResCatchDoll());
    public static pb::MessageParser<MsgResCatchDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 5 picks this message's descriptor from LogonReflection; it must follow the schema's
      // declaration order.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgResCatchDoll() {
    }

    /// <summary>
    /// All three fields are value types or immutable strings, so the copy shares no mutable state
    /// with the source.
    /// </summary>
    public MsgResCatchDoll(MsgResCatchDoll other) : this() {
      errcode_ = other.errcode_;
      flag_ = other.flag_;
      dollName_ = other.dollName_;
    }

    public MsgResCatchDoll Clone() {
      return new MsgResCatchDoll(this);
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

    /// <summary>Field number for the "flag" field.</summary>
    public const int FlagFieldNumber = 2;
    private bool flag_;
    public bool Flag {
      get { return flag_; }
      set {
        flag_ = value;
      }
    }

    /// <summary>Field number for the "dollName" field.</summary>
    public const int DollNameFieldNumber = 3;
    private string dollName_ = "";
    public string DollName {
      get { return dollName_; }
      set {
        // Only the string field needs a null check; the int and bool setters accept any value.
        dollName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgResCatchDoll);
    }

    public bool Equals(MsgResCatchDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Errcode != other.Errcode) return false;
      if (Flag != other.Flag) return false;
      if (DollName != other.DollName) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Errcode != 0) hash ^= Errcode.GetHashCode();
      // bool.GetHashCode returns 1 for true, so a message with only Flag set hashes to 1 ^ 1 = 0.
      if (Flag != false) hash ^= Flag.GetHashCode();
      if (DollName.Length != 0) hash ^= DollName.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Errcode != 0) {
        // Tag 8 is field 1 with varint wire type: (1 << 3) | 0.
        output.WriteRawTag(8);
        output.WriteInt32(Errcode);
      }
      if (Flag != false) {
        // Tag 16 is field 2 as a varint; true is encoded as the single byte 1.
        output.WriteRawTag(16);
        output.WriteBool(Flag);
      }
      if (DollName.Length != 0) {
        // Tag 26 is (3 << 3) | 2, meaning field 3 length-delimited.
        output.WriteRawTag(26);
        output.WriteString(DollName);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Errcode != 0) {
        // ComputeInt32Size counts varint bytes: Errcode 5 gives 1 + 1 = 2, and Errcode -1 gives 1
        // + 10 = 11 because negatives are sign-extended.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Errcode);
      }
      if (Flag != false) {
        // One byte for the tag and one for the bool value.
        size += 1 + 1;
      }
      if (DollName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DollName);
      }
      return size;
    }

    public void MergeFrom(MsgResCatchDoll other) {
      if (other == null) {
        return;
      }
      if (other.Errcode != 0) {
        Errcode = other.Errcode;
      }
      // A false Flag in other cannot reset a true Flag here, since false is the skipped default.
      if (other.Flag != false) {
        Flag = other.Flag;
      }
      if (other.DollName.Length != 0) {
        DollName = other.DollName;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 8, 16 or 26 has its data skipped and discarded.
            input.SkipLastField();
            break;
          case 8: {
            Errcode = input.ReadInt32();
            break;
          }
          case 16: {
            Flag = input.ReadBool();
            break;
          }
          case 26: {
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
