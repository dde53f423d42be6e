/*
 * Holds the login response: an int Errcode, an int Aid, a bool Flag and five strings (Likelist,
 * MachineDollList, HatcheryDollList, WarehouseDollList and HomeDollList), with protobuf encoding
 * and decoding. Fields at their defaults of 0, false or empty are left out of WriteTo and
 * CalculateSize alike. The two must stay in step, or a buffer sized by one will not fit the other.
 * Stream decoding maps each tag to one field and overwrites it; merging another message copies
 * only its non-default fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  public sealed class MsgResPlayerLogin : pb::IMessage<MsgResPlayerLogin> {
    /// <summary>
    /// The parser makes a new empty instance for each parse through this factory and merges the
    /// input into it.
    /// </summary>
    private static readonly pb::MessageParser<MsgResPlayerLogin> _parser = new pb::MessageParser<MsgResPlayerLogin>(() => new MsgResPlayerLogin());
    public static pb::MessageParser<MsgResPlayerLogin> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 1 in the logon descriptor's message types selects this schema, so it must match the
      // declaration order.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgResPlayerLogin() {
    }

    public MsgResPlayerLogin(MsgResPlayerLogin other) : this() {
      // All eight fields are copied; the strings are shared, which is harmless because they are
      // immutable.
      errcode_ = other.errcode_;
      aid_ = other.aid_;
      flag_ = other.flag_;
      likelist_ = other.likelist_;
      machineDollList_ = other.machineDollList_;
      hatcheryDollList_ = other.hatcheryDollList_;
      warehouseDollList_ = other.warehouseDollList_;
      homeDollList_ = other.homeDollList_;
    }

    public MsgResPlayerLogin Clone() {
      return new MsgResPlayerLogin(this);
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

    /// <summary>Field number for the "aid" field.</summary>
    public const int AidFieldNumber = 2;
    private int aid_;
    public int Aid {
      get { return aid_; }
      set {
        aid_ = value;
      }
    }

    /// <summary>Field number for the "flag" field.</summary>
    public const int FlagFieldNumber = 3;
    /// <summary>
    /// Defaults to false, which counts as unset throughout this type.
    /// </summary>
    private bool flag_;
    public bool Flag {
      get { return flag_; }
      set {
        flag_ = value;
      }
    }

    /// <summary>Field number for the "likelist" field.</summary>
    public const int LikelistFieldNumber = 4;
    private string likelist_ = "";
    public string Likelist {
      get { return likelist_; }
      set {
        // Like the four string setters below, this throws ArgumentNullException on null, so Length
        // checks elsewhere never see a null.
        likelist_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "machineDollList" field.</summary>
    public const int MachineDollListFieldNumber = 5;
    private string machineDollList_ = "";
    public string MachineDollList {
      get { return machineDollList_; }
      set {
        machineDollList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "hatcheryDollList" field.</summary>
    public const int HatcheryDollListFieldNumber = 6;
    private string hatcheryDollList_ = "";
    public string HatcheryDollList {
      get { return hatcheryDollList_; }
      set {
        hatcheryDollList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "warehouseDollList" field.</summary>
    public const int WarehouseDollListFieldNumber = 7;
    private string warehouseDollList_ = "";
    public string WarehouseDollList {
      get { return warehouseDollList_; }
      set {
        warehouseDollList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "homeDollList" field.</summary>
    public const int HomeDollListFieldNumber = 8;
    private string homeDollList_ = "";
    public string HomeDollList {
      get { return homeDollList_; }
      set {
        homeDollList_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      // Null, or another type, casts to null and is unequal.
      return Equals(other as MsgResPlayerLogin);
    }

    public bool Equals(MsgResPlayerLogin other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each of the eight fields must match, and the first mismatch returns false.
      if (Errcode != other.Errcode) return false;
      if (Aid != other.Aid) return false;
      if (Flag != other.Flag) return false;
      // String fields compare ordinally, so case matters.
      if (Likelist != other.Likelist) return false;
      if (MachineDollList != other.MachineDollList) return false;
      if (HatcheryDollList != other.HatcheryDollList) return false;
      if (WarehouseDollList != other.WarehouseDollList) return false;
      if (HomeDollList != other.HomeDollList) return false;
      return true;
    }

    public override int GetHashCode() {
      // Starting at 1 and XORing in only non-default fields keeps equal messages on equal hashes.
      int hash = 1;
      if (Errcode != 0) hash ^= Errcode.GetHashCode();
      if (Aid != 0) hash ^= Aid.GetHashCode();
      // Flag joins the hash only when true, matching the rule that false is the unset default.
      if (Flag != false) hash ^= Flag.GetHashCode();
      if (Likelist.Length != 0) hash ^= Likelist.GetHashCode();
      if (MachineDollList.Length != 0) hash ^= MachineDollList.GetHashCode();
      if (HatcheryDollList.Length != 0) hash ^= HatcheryDollList.GetHashCode();
      if (WarehouseDollList.Length != 0) hash ^= WarehouseDollList.GetHashCode();
      if (HomeDollList.Length != 0) hash ^= HomeDollList.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Errcode != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Errcode);
      }
      if (Aid != 0) {
        // Tag 16 is field 2 as a varint, (2 << 3) | 0.
        output.WriteRawTag(16);
        output.WriteInt32(Aid);
      }
      if (Flag != false) {
        // Tag 24 is field 3; a bool is written as a varint of 0 or 1, and false is never written.
        output.WriteRawTag(24);
        output.WriteBool(Flag);
      }
      if (Likelist.Length != 0) {
        // Tags 34, 42, 50, 58 and 66 are fields 4 to 8 as length-delimited strings, each (n << 3)
        // | 2; for example, (4 << 3) | 2 = 34.
        output.WriteRawTag(34);
        output.WriteString(Likelist);
      }
      if (MachineDollList.Length != 0) {
        // Tag 42, (5 << 3) | 2, carries MachineDollList.
        output.WriteRawTag(42);
        output.WriteString(MachineDollList);
      }
      if (HatcheryDollList.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(HatcheryDollList);
      }
      if (WarehouseDollList.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(WarehouseDollList);
      }
      if (HomeDollList.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(HomeDollList);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Errcode != 0) {
        // Errcode 7 adds 1 + 1 = 2 bytes; any negative value is sign-extended to 10 varint bytes
        // and adds 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Errcode);
      }
      if (Aid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Aid);
      }
      if (Flag != false) {
        // A true bool always costs one tag byte plus one value byte.
        size += 1 + 1;
      }
      if (Likelist.Length != 0) {
        // Tag, length prefix and UTF-8 bytes: a 200-byte string has a 2-byte length varint, so it
        // adds 1 + 2 + 200 = 203.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Likelist);
      }
      if (MachineDollList.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MachineDollList);
      }
      if (HatcheryDollList.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(HatcheryDollList);
      }
      if (WarehouseDollList.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(WarehouseDollList);
      }
      if (HomeDollList.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(HomeDollList);
      }
      return size;
    }

    public void MergeFrom(MsgResPlayerLogin other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      if (other.Errcode != 0) {
        Errcode = other.Errcode;
      }
      if (other.Aid != 0) {
        Aid = other.Aid;
      }
      // Merging can set Flag to true but never back to false, and empty source strings leave
      // existing strings in place.
      if (other.Flag != false) {
        Flag = other.Flag;
      }
      if (other.Likelist.Length != 0) {
        Likelist = other.Likelist;
      }
      if (other.MachineDollList.Length != 0) {
        MachineDollList = other.MachineDollList;
      }
      if (other.HatcheryDollList.Length != 0) {
        HatcheryDollList = other.HatcheryDollList;
      }
      if (other.WarehouseDollList.Length != 0) {
        WarehouseDollList = other.WarehouseDollList;
      }
      if (other.HomeDollList.Length != 0) {
        HomeDollList = other.HomeDollList;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 once the input is exhausted; each field read later replaces any earlier
      // value for the same tag.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unmatched tags, including a known field number with an unexpected wire type, are
            // skipped and discarded.
            input.SkipLastField();
            break;
          case 8: {
            Errcode = input.ReadInt32();
            break;
          }
          case 16: {
            Aid = input.ReadInt32();
            break;
          }
          case 24: {
            // Any non-zero varint reads as true.
            Flag = input.ReadBool();
            break;
          }
          case 34: {
            Likelist = input.ReadString();
            break;
          }
          case 42: {
            MachineDollList = input.ReadString();
            break;
          }
          case 50: {
            HatcheryDollList = input.ReadString();
            break;
          }
          case 58: {
            WarehouseDollList = input.ReadString();
            break;
          }
          case 66: {
            HomeDollList = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
