/*
 * Defines a proto3 message with four int32 fields (1 to 4) and two string fields (5 and 6), and
 * implements the protobuf message contract for it. Serialization and sizing skip any field that
 * holds its default value (0 or ""). Parsing through the shared Parser creates an empty instance
 * and then fills it field by field in MergeFrom. Equality, hashing, merging and the wire encoding
 * all follow the same field list, so any field added to the class must be added to each of these
 * methods.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  #region Messages
  /// <summary>
  ///玩家登录
  /// </summary>
  public sealed class MsgReqPlayerLogin : pb::IMessage<MsgReqPlayerLogin> {
    /// <summary>
    /// The factory lambda gives the parser a fresh empty instance for every parse, and the parser
    /// then fills that instance through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<MsgReqPlayerLogin> _parser = new pb::MessageParser<MsgReqPlayerLogin>(() => new MsgReqPlayerLogin());
    public static pb::MessageParser<MsgReqPlayerLogin> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 0 relies on MsgReqPlayerLogin being the first message registered in LogonReflection.
      get { return global::Dollmachine.LogonReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MsgReqPlayerLogin() {
    }

    /// <summary>
    /// Every field is either an int or an immutable string, so copying the six fields yields a
    /// fully independent object. Clone depends on this.
    /// </summary>
    public MsgReqPlayerLogin(MsgReqPlayerLogin other) : this() {
      channelId_ = other.channelId_;
      platformId_ = other.platformId_;
      loginType_ = other.loginType_;
      version_ = other.version_;
      uid_ = other.uid_;
      pwd_ = other.pwd_;
    }

    public MsgReqPlayerLogin Clone() {
      return new MsgReqPlayerLogin(this);
    }

    /// <summary>Field number for the "channelId" field.</summary>
    public const int ChannelIdFieldNumber = 1;
    private int channelId_;
    public int ChannelId {
      get { return channelId_; }
      set {
        channelId_ = value;
      }
    }

    /// <summary>Field number for the "platformId" field.</summary>
    public const int PlatformIdFieldNumber = 2;
    private int platformId_;
    public int PlatformId {
      get { return platformId_; }
      set {
        platformId_ = value;
      }
    }

    /// <summary>Field number for the "loginType" field.</summary>
    public const int LoginTypeFieldNumber = 3;
    private int loginType_;
    public int LoginType {
      get { return loginType_; }
      set {
        loginType_ = value;
      }
    }

    /// <summary>Field number for the "version" field.</summary>
    public const int VersionFieldNumber = 4;
    private int version_;
    public int Version {
      get { return version_; }
      set {
        version_ = value;
      }
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 5;
    private string uid_ = "";
    public string Uid {
      get { return uid_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so uid_ is never null. This lets
        // WriteTo, CalculateSize and GetHashCode call Length without a null check. Pwd keeps the
        // same rule.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "pwd" field.</summary>
    public const int PwdFieldNumber = 6;
    private string pwd_ = "";
    public string Pwd {
      get { return pwd_; }
      set {
        pwd_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MsgReqPlayerLogin);
    }

    public bool Equals(MsgReqPlayerLogin other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ChannelId != other.ChannelId) return false;
      if (PlatformId != other.PlatformId) return false;
      if (LoginType != other.LoginType) return false;
      if (Version != other.Version) return false;
      // String != compares by value, so two distinct string instances with the same characters
      // count as equal.
      if (Uid != other.Uid) return false;
      if (Pwd != other.Pwd) return false;
      return true;
    }

    public override int GetHashCode() {
      // Starts from 1 and XORs in only non-default fields, so messages that Equals reports as
      // equal always produce the same hash.
      int hash = 1;
      if (ChannelId != 0) hash ^= ChannelId.GetHashCode();
      if (PlatformId != 0) hash ^= PlatformId.GetHashCode();
      if (LoginType != 0) hash ^= LoginType.GetHashCode();
      if (Version != 0) hash ^= Version.GetHashCode();
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Pwd.Length != 0) hash ^= Pwd.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Each tag is the field number shifted left by three bits, combined with the wire type. For
    /// example, ChannelId gives 1&lt;&lt;3|0 = 8 (varint), and Uid gives 5&lt;&lt;3|2 = 42
    /// (length-delimited). Default values are omitted, so an all-default message writes zero bytes.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (ChannelId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ChannelId);
      }
      if (PlatformId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(PlatformId);
      }
      if (LoginType != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(LoginType);
      }
      if (Version != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Version);
      }
      if (Uid.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Uid);
      }
      if (Pwd.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Pwd);
      }
    }

    /// <summary>
    /// The leading 1 is the tag byte, since field numbers 1 to 6 all fit in a single-byte tag. For
    /// example, ChannelId = 5 costs 1 + 1 = 2 bytes. A negative int32 is encoded as a 10-byte
    /// varint, so -1 costs 11 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ChannelId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ChannelId);
      }
      if (PlatformId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PlatformId);
      }
      if (LoginType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LoginType);
      }
      if (Version != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Version);
      }
      if (Uid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Pwd.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Pwd);
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Only non-default values overwrite existing ones, so a 0 or "" in
    /// other can never clear a field that is already set here.
    /// </summary>
    public void MergeFrom(MsgReqPlayerLogin other) {
      if (other == null) {
        return;
      }
      if (other.ChannelId != 0) {
        ChannelId = other.ChannelId;
      }
      if (other.PlatformId != 0) {
        PlatformId = other.PlatformId;
      }
      if (other.LoginType != 0) {
        LoginType = other.LoginType;
      }
      if (other.Version != 0) {
        Version = other.Version;
      }
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Pwd.Length != 0) {
        Pwd = other.Pwd;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. If a field appears more
      // than once, the last value read wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognized tags are skipped and discarded, so they are not kept and are not
            // written back out by WriteTo.
            input.SkipLastField();
            break;
          case 8: {
            ChannelId = input.ReadInt32();
            break;
          }
          case 16: {
            PlatformId = input.ReadInt32();
            break;
          }
          case 24: {
            LoginType = input.ReadInt32();
            break;
          }
          case 32: {
            Version = input.ReadInt32();
            break;
          }
          case 42: {
            Uid = input.ReadString();
            break;
          }
          case 50: {
            Pwd = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
