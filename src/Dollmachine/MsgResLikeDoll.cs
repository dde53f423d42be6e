/*
 * Protobuf response holding only an error code, with encoding, decoding, sizing, merging, equality
 * and hashing for that one field. An error code of 0 is the default and is never written, so such
 * a message serialises to no bytes and parses back as 0.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgResLikeDoll : pb::IMessage<MsgResLikeDoll> {
    private static readonly pb::MessageParser<MsgResLikeDoll> _parser = new pb::MessageParser<MsgResLikeDoll>(() => new MsgResLikeDoll());
    public static pb::MessageParser<MsgResLikeDoll> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 3 in the logon descriptor's message types must match this message's place in the
      // schema.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgResLikeDoll() {
    }

    public MsgResLikeDoll(MsgResLikeDoll other) : this() {
      errcode_ = other.errcode_;
    }

    public MsgResLikeDoll Clone() {
      return new MsgResLikeDoll(this);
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

    public override bool Equals(object other) {
      return Equals(other as MsgResLikeDoll);
    }

    public bool Equals(MsgResLikeDoll other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Errcode != other.Errcode) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash is 1 for a code of 0, and otherwise 1 XOR the code's hash.
      if (Errcode != 0) hash ^= Errcode.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Errcode != 0) {
        // Tag 8 is field 1 with varint encoding.
        output.WriteRawTag(8);
        output.WriteInt32(Errcode);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Errcode != 0) {
        // Errcode 5 gives 1 + 1 = 2 bytes; a negative code takes a 10-byte varint, 11 bytes in
        // all.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Errcode);
      }
      return size;
    }

    public void MergeFrom(MsgResLikeDoll other) {
      if (other == null) {
        return;
      }
      // A source code of 0 cannot reset a non-zero code here.
      if (other.Errcode != 0) {
        Errcode = other.Errcode;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads until ReadTag returns 0 at the end of input; unknown tags go to the default branch
      // and are skipped.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            Errcode = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
