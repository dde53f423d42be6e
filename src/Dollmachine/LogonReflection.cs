/*
 * Builds the protobuf file descriptor for logon.proto once per process and exposes it through
 * Descriptor. The static constructor decodes an embedded Base64 text into bytes and passes them to
 * FromGeneratedCode along with a table that binds each message class in the Dollmachine namespace
 * to its parser and its property names. Message classes such as MsgReqPlayerLogin read their own
 * MessageDescriptor from this shared descriptor by index, so the order of entries in that table
 * must match the indices those classes use. The descriptor is built with no dependencies on other
 * proto files.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dollmachine {

  /// <summary>Holder for reflection information generated from logon.proto</summary>
  public static class LogonReflection {
    #region Descriptor
    /// <summary>File descriptor for logon.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Any access to this property runs the static constructor first, so a caller never sees the
      // backing field before it has been assigned.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor. The runtime runs that constructor once, before the
    /// first static access, so no locking is needed around reads.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, on the first use of any static member of this class, including indirectly through
    /// a message class's Descriptor property. If it throws, every later access to the class fails
    /// with a TypeInitializationException.
    /// </summary>
    static LogonReflection() {
      // The pieces are joined with string.Concat before decoding because Base64 must be decoded as
      // one whole text. The split only keeps the source lines short. Malformed text would make
      // FromBase64String throw a FormatException inside the static constructor.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cgtsb2dvbi5wcm90bxILZG9sbG1hY2hpbmUieAoRTXNnUmVxUGxheWVyTG9n",
            "aW4SEQoJY2hhbm5lbElkGAEgASgFEhIKCnBsYXRmb3JtSWQYAiABKAUSEQoJ",
            "bG9naW5UeXBlGAMgASgFEg8KB3ZlcnNpb24YBCABKAUSCwoDdWlkGAUgASgJ",
            "EgsKA3B3ZBgGIAEoCSK1AQoRTXNnUmVzUGxheWVyTG9naW4SDwoHZXJyY29k",
            "ZRgBIAEoBRILCgNhaWQYAiABKAUSDAoEZmxhZxgDIAEoCBIQCghsaWtlbGlz",
            "dBgEIAEoCRIXCg9tYWNoaW5lRG9sbExpc3QYBSABKAkSGAoQaGF0Y2hlcnlE",
            "b2xsTGlzdBgGIAEoCRIZChF3YXJlaG91c2VEb2xsTGlzdBgHIAEoCRIUCgxo",
            "b21lRG9sbExpc3QYCCABKAkiLwoOTXNnUmVxTGlrZURvbGwSCwoDdWlkGAEg",
            "ASgJEhAKCGxpa2VsaXN0GAIgASgJIiEKDk1zZ1Jlc0xpa2VEb2xsEg8KB2Vy",
            "cmNvZGUYASABKAUiOgoPTXNnUmVxQ2F0Y2hEb2xsEgsKA3VpZBgBIAEoCRIM",
            "CgRmbGFnGAIgASgIEgwKBG5hbWUYAyABKAkiQgoPTXNnUmVzQ2F0Y2hEb2xs",
            "Eg8KB2VycmNvZGUYASABKAUSDAoEZmxhZxgCIAEoCBIQCghkb2xsTmFtZRgD",
            "IAEoCSI6Cg9Nc2dSZXFIYXRjaERvbGwSCwoDdWlkGAEgASgJEgwKBG5hbWUY",
            "AiABKAkSDAoEdGltZRgDIAEoBSJECg9Nc2dSZXNIYXRjaERvbGwSDwoHZXJy",
            "Y29kZRgBIAEoBRIQCghkb2xsTmFtZRgCIAEoCRIOCgZkb2xsSUQYAyABKAUi",
            "PwoOTXNnUmVxSGF0Y2hFbmQSCwoDdWlkGAEgASgJEhAKCGRvbGxOYW1lGAIg",
            "ASgJEg4KBmRvbGxJRBgDIAEoBSJDCg5Nc2dSZXNIYXRjaEVuZBIPCgdlcnJj",
            "b2RlGAEgASgFEhAKCGRvbGxOYW1lGAIgASgJEg4KBmRvbGxJRBgDIAEoBSJE",
            "ChNNc2dSZXFMYXlUb0hvbWVsYW5kEgsKA3VpZBgBIAEoCRIQCghkb2xsTmFt",
            "ZRgCIAEoCRIOCgZkb2xsSUQYAyABKAUiSAoTTXNnUmVzTGF5VG9Ib21lbGFu",
            "ZBIPCgdlcnJjb2RlGAEgASgFEhAKCGRvbGxOYW1lGAIgASgJEg4KBmRvbGxJ",
            "RBgDIAEoBSJMChtNc2dSZXFMYXlUb1Rha2VCYWNrSG9tZURvbGwSCwoDdWlk",
            "GAEgASgJEhAKCGRvbGxOYW1lGAIgASgJEg4KBmRvbGxJRBgDIAEoBSJQChtN",
            "c2dSZXNMYXlUb1Rha2VCYWNrSG9tZURvbGwSDwoHZXJyY29kZRgBIAEoBRIQ",
            "Cghkb2xsTmFtZRgCIAEoCRIOCgZkb2xsSUQYAyABKAUiOQoYTXNnUmVxUmVm",
            "cmVzaE1hY2hpbmVEb2xsEgsKA3VpZBgBIAEoCRIQCghkb2xsTGlzdBgCIAEo",
            "CSIrChhNc2dSZXNSZWZyZXNoTWFjaGluZURvbGwSDwoHZXJyY29kZRgBIAEo",
            "BSI6ChlNc2dSZXFDbGlja0RvbGxBdEhhdGNoZXJ5EgsKA3VpZBgBIAEoCRIQ",
            "Cghkb2xsTmFtZRgCIAEoCSI+ChlNc2dSZXNDbGlja0RvbGxBdEhhdGNoZXJ5",
            "Eg8KB2VycmNvZGUYASABKAUSEAoIZG9sbE5hbWUYAiABKAkiSwoaTXNnUmVx",
            "Q2xpY2tEb2xsQXRXYXJlaG91c2USCwoDdWlkGAEgASgJEhAKCGRvbGxOYW1l",
            "GAIgASgJEg4KBmRvbGxJRBgDIAEoBSJPChpNc2dSZXNDbGlja0RvbGxBdFdh",
            "cmVob3VzZRIPCgdlcnJjb2RlGAEgASgFEhAKCGRvbGxOYW1lGAIgASgJEg4K",
            "BmRvbGxJRBgDIAEoBSJBCiBNc2dSZXFHZXREb2xsVHlwZUxpc3RBdFdhcmVo",
            "b3VzZRILCgN1aWQYASABKAkSEAoIZG9sbE5hbWUYAiABKAkiRQogTXNnUmVz",
            "R2V0RG9sbFR5cGVMaXN0QXRXYXJlaG91c2USDwoHZXJyY29kZRgBIAEoBRIQ",
            "Cgh0eXBlTGlzdBgCIAEoCWIGcHJvdG8z"));
      // The empty array declares no dependent proto files, and the outer null declares no
      // top-level enums. Each of the 22 entries pairs a CLR type with its Parser and the C#
      // property names of its fields in field-number order. The trailing nulls mean no oneofs,
      // nested enums or nested messages. Entries alternate Req and Res types. Position matters:
      // MsgReqPlayerLogin is entry 0, which is why it reads MessageTypes[0]. The names must match
      // real properties, because protobuf reflection looks them up by name.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqPlayerLogin), global::Dollmachine.MsgReqPlayerLogin.Parser, new[]{ "ChannelId", "PlatformId", "LoginType", "Version", "Uid", "Pwd" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResPlayerLogin), global::Dollmachine.MsgResPlayerLogin.Parser, new[]{ "Errcode", "Aid", "Flag", "Likelist", "MachineDollList", "HatcheryDollList", "WarehouseDollList", "HomeDollList" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqLikeDoll), global::Dollmachine.MsgReqLikeDoll.Parser, new[]{ "Uid", "Likelist" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResLikeDoll), global::Dollmachine.MsgResLikeDoll.Parser, new[]{ "Errcode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqCatchDoll), global::Dollmachine.MsgReqCatchDoll.Parser, new[]{ "Uid", "Flag", "Name" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResCatchDoll), global::Dollmachine.MsgResCatchDoll.Parser, new[]{ "Errcode", "Flag", "DollName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqHatchDoll), global::Dollmachine.MsgReqHatchDoll.Parser, new[]{ "Uid", "Name", "Time" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResHatchDoll), global::Dollmachine.MsgResHatchDoll.Parser, new[]{ "Errcode", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqHatchEnd), global::Dollmachine.MsgReqHatchEnd.Parser, new[]{ "Uid", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResHatchEnd), global::Dollmachine.MsgResHatchEnd.Parser, new[]{ "Errcode", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqLayToHomeland), global::Dollmachine.MsgReqLayToHomeland.Parser, new[]{ "Uid", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResLayToHomeland), global::Dollmachine.MsgResLayToHomeland.Parser, new[]{ "Errcode", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqLayToTakeBackHomeDoll), global::Dollmachine.MsgReqLayToTakeBackHomeDoll.Parser, new[]{ "Uid", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResLayToTakeBackHomeDoll), global::Dollmachine.MsgResLayToTakeBackHomeDoll.Parser, new[]{ "Errcode", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqRefreshMachineDoll), global::Dollmachine.MsgReqRefreshMachineDoll.Parser, new[]{ "Uid", "DollList" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResRefreshMachineDoll), global::Dollmachine.MsgResRefreshMachineDoll.Parser, new[]{ "Errcode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqClickDollAtHatchery), global::Dollmachine.MsgReqClickDollAtHatchery.Parser, new[]{ "Uid", "DollName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResClickDollAtHatchery), global::Dollmachine.MsgResClickDollAtHatchery.Parser, new[]{ "Errcode", "DollName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqClickDollAtWarehouse), global::Dollmachine.MsgReqClickDollAtWarehouse.Parser, new[]{ "Uid", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResClickDollAtWarehouse), global::Dollmachine.MsgResClickDollAtWarehouse.Parser, new[]{ "Errcode", "DollName", "DollID" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgReqGetDollTypeListAtWarehouse), global::Dollmachine.MsgReqGetDollTypeListAtWarehouse.Parser, new[]{ "Uid", "DollName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Dollmachine.MsgResGetDollTypeListAtWarehouse), global::Dollmachine.MsgResGetDollTypeListAtWarehouse.Parser, new[]{ "Errcode", "TypeList" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
