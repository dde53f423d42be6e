/*
 * Represents a response with an error code, a doll name and a doll ID, and moves it between object
 * form and protobuf bytes. Parser builds an instance and fills it through
 * MergeFrom(CodedInputStream), matching tags 8, 18 and 24. WriteTo emits the non-default fields in
 * field-number order, and CalculateSize must predict the same length for buffers to be sized
 * correctly. Merge, Equals and GetHashCode treat zero and empty values as unset in the same way.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgResHatchDoll : pb::IMessage<MsgResHatchDoll> {
    /// <summary>
    /// The parser uses this lambda to start each parse from a blank message.
    /// </summary>
    private static readonly pb::MessageParser<MsgResHatchDoll> _parser = new pb::MessageParser<MsgResHatchDoll>(() => new MsgResHatchDoll());
    public static pb::MessageParser<MsgResHatchDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 7 selects this message from LogonReflection's descriptor list; it has to match the
      // schema's order.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[7]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgResHatchDoll() {
    }

    /// <summary>
    /// Copies two ints and a string reference; because strings are immutable, the clone is
    /// independent.
    /// </summary>
    public MsgResHatchDoll(MsgResHatchDoll other) : this() {
      errcode_ = other.errcode_;
      dollName_ = other.dollName_;
      dollID_ = other.dollID_;
    }

    public MsgResHatchDoll Clone() {
      return new MsgResHatchDoll(this);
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

    /// <summary>Field number for the "dollName" field.</summary>
    public const int DollNameFieldNumber = 2;
    private string dollName_ = "";
    public string DollName {
      get { return dollName_; }
      set {
        // Null names are refused, keeping DollName a valid string at all times.
        dollName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "dollID" field.</summary>
    public const int DollIDFieldNumber = 3;
    private int dollID_;
    public int DollID {
      get { return dollID_; }
      set {
        dollID_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgResHatchDoll);
    }

    public bool Equals(MsgResHatchDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Errcode != other.Errcode) return false;
      if (DollName != other.DollName) return false;
      // Every field participates, so messages differing only in DollID are unequal.
      if (DollID != other.DollID) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Errcode != 0) hash ^= Errcode.GetHashCode();
      if (DollName.Length != 0) hash ^= DollName.GetHashCode();
      // With Errcode 0, an empty name and DollID 0, none of these lines apply and the hash is 1.
      if (DollID != 0) hash ^= DollID.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Errcode != 0) {
        output.WriteRawTag(8);
        // Tag 8 means field 1 as a varint.
        output.WriteInt32(Errcode);
      }
      if (DollName.Length != 0) {
        output.WriteRawTag(18);
        // Tag 18 means field 2 as a length-prefixed string.
        output.WriteString(DollName);
      }
      if (DollID != 0) {
        output.WriteRawTag(24);
        // Tag 24 is field 3 as a varint; WriteInt32 sign-extends negatives to ten bytes.
        output.WriteInt32(DollID);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Errcode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Errcode);
      }
      if (DollName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DollName);
      }
      if (DollID != 0) {
        // DollID 300 needs two varint bytes, so this adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DollID);
      }
      return size;
    }

    public void MergeFrom(MsgResHatchDoll other) {
      if (other == null) {
        return;
      }
      if (other.Errcode != 0) {
        Errcode = other.Errcode;
      }
      if (other.DollName.Length != 0) {
        DollName = other.DollName;
      }
      // A zero DollID in other is skipped, so it cannot overwrite a non-zero DollID already held
      // here.
      if (other.DollID != 0) {
        DollID = other.DollID;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0 at the end of input, assigning each known field through its
      // property setter.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Tags other than 8, 18 and 24 have their payload skipped and discarded.
            input.SkipLastField();
            break;
          case 8: {
            Errcode = input.ReadInt32();
            break;
          }
          case 18: {
            DollName = input.ReadString();
            break;
          }
          case 24: {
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
