/*
 * Models a request carrying a uid string, a bool flag and a name string, and moves it to and from
 * the protobuf binary wire format. Callers set the properties, then CalculateSize and WriteTo emit
 * only fields that hold non-default values. The static Parser creates an empty instance, and
 * MergeFrom(CodedInputStream) fills it tag by tag. Equals, GetHashCode and MergeFrom(other) all
 * treat an empty string or false as unset, so an unset field and one set to its default cannot be
 * told apart.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgReqCatchDoll : pb::IMessage<MsgReqCatchDoll> {
    /// <summary>
    /// The single parser instance is shared by all callers, and its factory gives every parse a
    /// fresh empty message.
    /// </summary>
    private static readonly pb::MessageParser<MsgReqCatchDoll> _parser = new pb::MessageParser<MsgReqCatchDoll>(() => new MsgReqCatchDoll());
    public static pb::MessageParser<MsgReqCatchDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Resolved by position in the file descriptor from LogonReflection, so the index must match
      // where this message sits there.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[4]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqCatchDoll() {
    }

    public MsgReqCatchDoll(MsgReqCatchDoll other) : this() {
      uid_ = other.uid_;
      flag_ = other.flag_;
      name_ = other.name_;
    }

    public MsgReqCatchDoll Clone() {
      return new MsgReqCatchDoll(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    private string uid_ = "";
    public string Uid {
      get { return uid_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps Uid non-null so the
        // Length checks below never dereference null.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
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

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 3;
    private string name_ = "";
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqCatchDoll);
    }

    public bool Equals(MsgReqCatchDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      if (Flag != other.Flag) return false;
      if (Name != other.Name) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Skipping default fields keeps the hash consistent with Equals, and a message with every
      // field unset hashes to 1.
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Flag != false) hash ^= Flag.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Uid.Length != 0) {
        // 10 is (field 1 << 3) | wire type 2, a length-delimited value.
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Flag != false) {
        output.WriteRawTag(16);
        output.WriteBool(Flag);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Name);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Flag != false) {
        // This counts one tag byte plus one byte for true; for example, Flag true with Uid "abc"
        // gives 2 + 1 + (1 + 3) = 7 bytes.
        size += 1 + 1;
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      return size;
    }

    public void MergeFrom(MsgReqCatchDoll other) {
      if (other == null) {
        return;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      // Only true is copied, so a merge can set Flag but never clear it.
      if (other.Flag != false) {
        Flag = other.Flag;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped instead of failing, so input with extra fields still
            // parses; a field seen twice keeps its last value.
            input.SkipLastField();
            break;
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 16: {
            Flag = input.ReadBool();
            break;
          }
          case 26: {
            Name = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
