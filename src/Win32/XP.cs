using System;
using System.Runtime.InteropServices;

namespace Win32
{
    public class XP
    {
        /// <summary>
        /// Play around with the volume controls using the Win32 Mixer API.
        /// The idea here is that we're connecting to the "physical" volume controls
        /// on the soundcard. Others using Core Audio will turn other apps volumes up/down
        /// while the system volume remains the same. This gets down to the soundcard.
        /// </summary>
        public class Api {

            /// <summary>
            /// All mixer calls return an MMRESULT, where zero means success and any other value is
            /// an error code. Output arguments should only be trusted after a zero result.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerGetNumDevs();

            /// <summary>
            /// cbmxcaps must be the marshalled size of MIXERCAPS. uMxId runs from 0 to
            /// mixerGetNumDevs() - 1.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerGetDevCaps(Int32 uMxId, ref Structs.MIXERCAPS pmxcaps, Int32 cbmxcaps);

            /// <summary>
            /// A handle returned here stays open until it is passed to mixerClose. It is only valid
            /// to use after a zero result.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerOpen(out IntPtr phmx, Int32 uMxId, IntPtr dwCallback, IntPtr dwInstance, Enums.mixerOpenFlags fdwOpen);

            /// <summary>
            /// Call exactly once for each handle opened with mixerOpen. After this call the handle
            /// must not be used again.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerClose(IntPtr hmx);

            /// <summary>
            /// The fdwInfo query kind decides which MIXERLINE fields are read as input. cbStruct
            /// must be set first.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerGetLineInfo(IntPtr hmxobj, ref Structs.MIXERLINE pmxl, Enums.lineInfoFlags fdwInfo);

            /// <summary>
            /// The fdwControls query kind decides whether dwLineID, dwControlID or dwControlType is
            /// read.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerGetLineControls(IntPtr hmxobj, ref Structs.MIXERLINECONTROLS pmxlc, Enums.lineControlsFlags fdwControls);

            [DllImport("winmm")]
            public static extern Int32 mixerGetControlDetails(IntPtr hmxobj, ref Structs.MIXERCONTROLDETAILS pmxcd, Enums.ControlDetailsFlags fdwDetails);

            /// <summary>
            /// Takes the same structure as the get call. Here the buffer at paDetails supplies the
            /// new values instead of receiving them.
            /// </summary>
            [DllImport("winmm")]
            public static extern Int32 mixerSetControlDetails(IntPtr hmxobj, ref Structs.MIXERCONTROLDETAILS pmxcd, Enums.ControlDetailsFlags fdwDetails);

        }

        /// <summary>
        /// Declarations here mirror the winmm structures field by field, so field order and every
        /// SizeConst fix the native layout. Reordering, adding or resizing a field shifts every
        /// later offset and makes the native side read or write the wrong bytes.
        /// </summary>
        public class Structs {

            // MIXERCAPS struct
            public struct MIXERCAPS
            {
                public Int16 wMid;
                public Int16 wPid;
                public Int32 vDriverVersion;
                /// <summary>
                /// No CharSet is given, so this string is marshalled as an ANSI buffer of exactly
                /// 32 bytes. That matches the ANSI entry point that the default DllImport charset
                /// binds to.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                public string szPname;
                public Int32 fdwSupport;
                /// <summary>
                /// Destination lines are indexed from 0 to cDestinations - 1 when queried with
                /// MIXER_GETLINEINFOF_DESTINATION. A value of zero means there is no destination to
                /// ask about.
                /// </summary>
                public Int32 cDestinations;
            }

            // MIXERCONTROL struct
            public struct MIXERCONTROL
            {
                /// <summary>
                /// The caller must set cbStruct before passing this structure to the API.
                /// </summary>
                public Int32 cbStruct;
                public Int32 dwControlID;
                public Enums.CONTROLTYPE dwControlType;
                public Enums.CONTROLF fdwControl;
                /// <summary>
                /// Only meaningful when fdwControl has MIXERCONTROL_CONTROLF_MULTIPLE set. It then
                /// tells how many items each channel carries in a details buffer.
                /// </summary>
                public Int32 cMultipleItems;

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
                public string szShortName;

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
                public string szName;

                // bounds and metrics not shown
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public Int32[] Bounds;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
                public Int32[] Metrics;
            }

            // MIXERCONTROLDETAILS struct
            public struct MIXERCONTROLDETAILS
            {
                /// <summary>
                /// Set to the marshalled size of this structure before either the get or the set
                /// call.
                /// </summary>
                public Int32 cbStruct;
                public Int32 dwControlID;
                /// <summary>
                /// With a UNIFORM control, a count of 1 reads or writes one value that applies to
                /// all channels. Otherwise the count should match the line's cChannels.
                /// </summary>
                public Int32 cChannels;

                /// <summary>
                /// Either the number of multiple items or a window handle, depending on the value of fdwDetails.
                /// </summary>
                public Int32 item;

                /// <summary>
                /// This is the size of one detail element, not of the whole buffer. The buffer
                /// behind paDetails must hold cChannels elements, times cMultipleItems for a
                /// MULTIPLE control. For example, 2 channels of 4-byte values need 8 bytes.
                /// </summary>
                public Int32 cbDetails;

                /// <summary>
                /// The caller allocates, owns and frees this unmanaged buffer. It must stay valid
                /// until mixerGetControlDetails or mixerSetControlDetails returns.
                /// </summary>
                public IntPtr paDetails;
            }

            // MIXERLINE struct
            public struct MIXERLINE
            {
                public Int32 cbStruct;
                /// <summary>
                /// This is an input index when the line is queried by destination. It is filled in
                /// by the driver for the other query kinds.
                /// </summary>
                public Int32 dwDestination;
                /// <summary>
                /// This is an input only with MIXER_GETLINEINFOF_SOURCE, together with
                /// dwDestination. Valid sources run from 0 to the destination's cConnections - 1.
                /// </summary>
                public Int32 dwSource;
                /// <summary>
                /// The identifier to pass as dwLineID in MIXERLINECONTROLS when asking for this
                /// line's controls.
                /// </summary>
                public Int32 dwLineID;
                public Int32 fdwLine;
                public Int32 dwUser;
                public Enums.COMPONENTTYPE dwComponentType;
                public Int32 cChannels;
                public Int32 cConnections;
                /// <summary>
                /// With MIXER_GETLINECONTROLSF_ALL, the control array must have room for this many
                /// MIXERCONTROL entries.
                /// </summary>
                public Int32 cControls;

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
                public string szShortName;

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
                public string szName;

                /// <summary>
                /// Embedded by value, so TARGET's own layout is part of this structure's size.
                /// </summary>
                public TARGET tTarget;
            }

            // MIXERLINECONTROLS struct
            [StructLayout(LayoutKind.Explicit, Pack = 1, CharSet = CharSet.Unicode)]
            public struct MIXERLINECONTROLS
            {
                //We're using explicit layout because dwControlID and dwControlType share
                //the same memory (a union): which one applies depends on whether a control
                //is queried by its identifier or by its type.

                [FieldOffset(0)]
                public UInt32 cbStruct;
                /// <summary>
                /// Used for MIXER_GETLINECONTROLSF_ALL and MIXER_GETLINECONTROLSF_ONEBYTYPE. It is
                /// ignored when a control is asked for by its identifier.
                /// </summary>
                [FieldOffset(4)]
                public UInt32 dwLineID;
                /// <summary>
                /// dwControlID and dwControlType occupy the same four bytes. Writing one overwrites
                /// the other, so only set the field the chosen lineControlsFlags value reads.
                /// </summary>
                [FieldOffset(8)]
                public UInt32 dwControlID;
                [FieldOffset(8)]
                public Enums.CONTROLTYPE dwControlType;
                /// <summary>
                /// This is the number of MIXERCONTROL entries at pamxctrl. It is 1 for the ONEBYID
                /// and ONEBYTYPE queries and the line's cControls for ALL.
                /// </summary>
                [FieldOffset(12)]
                public UInt32 cControls;
                /// <summary>
                /// This must be the marshalled size of one MIXERCONTROL, because the driver steps
                /// through the array by this stride.
                /// </summary>
                [FieldOffset(16)]
                public UInt32 cbmxctrl;
                /// <summary>
                /// Caller-owned unmanaged memory of cControls * cbmxctrl bytes. After the call it
                /// is read back with Marshal.PtrToStructure, one entry at a time.
                /// </summary>
                [FieldOffset(20)]
                public IntPtr pamxctrl;
            }

            /// <summary>
            /// Describes the device a mixer line is bound to. It is filled in by mixerGetLineInfo,
            /// and dwType is the input read by MIXER_GETLINEINFOF_TARGETTYPE.
            /// </summary>
            public struct TARGET
            {
                public Int32 dwType;
                public Int32 dwDeviceID;
                public Int16 wMid;
                public Int16 wPid;
                public Int32 vDriverVersion;

                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
                public string szPname;
            }
        }

        /// <summary>
        /// Each flags enum merges two independent parts. The low nibble selects the query kind, and
        /// the high bits name what the handle or identifier argument is. Exactly one of each is
        /// combined. For example, SOURCE | HMIXER = 0x00000001 | 0x80000000 = 0x80000001.
        /// </summary>
        public class Enums {

            /// <summary>
            /// Flags for use in <see cref="Api.mixerOpen">mixerOpen()</see>
            /// </summary>
            [Flags]
            public enum mixerOpenFlags : uint
            {

                /// <summary>
                /// The dwCallback parameter specifies a window handle.
                /// </summary>
                CALLBACK_WINDOW = 0x00010000,  // The dwCallback parameter specifies a window handle. 

                /// <summary>
                /// The uDeviceID parameter specifies a mixer handle.
                /// </summary>
                MIXER_OBJECTF_HANDLE = 0x80000000,  // The uDeviceID parameter specifies a mixer handle. 

                /// <summary>
                /// The uDeviceID parameter specifies a mixer device identifier.
                /// </summary>
                MIXER_OBJECTF_MIXER = 0x00000000,  // The uDeviceID parameter specifies a mixer device identifier. 

                /// <summary>
                /// The uDeviceID parameter specifies a mixer handle.
                /// </summary>
                MIXER_OBJECTF_HMIXER = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIXER), // The uDeviceID parameter specifies a mixer handle. 

                /// <summary>
                /// The uDeviceID parameter specifies a waveform-audio output device identifier.
                /// </summary>
                MIXER_OBJECTF_WAVEOUT = 0x10000000,  // The uDeviceID parameter specifies a waveform-audio output device identifier. 

                /// <summary>
                /// The uDeviceID parameter specifies a waveform-audio output device handle.
                /// </summary>
                MIXER_OBJECTF_HWAVEOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEOUT),  // The uDeviceID parameter specifies a waveform-audio output device handle. 

                /// <summary>
                /// The uDeviceID parameter specifies a waveform-audio input device identifier.
                /// </summary>
                MIXER_OBJECTF_WAVEIN = 0x20000000,  // The uDeviceID parameter specifies a waveform-audio input device identifier. 

                /// <summary>
                /// The uDeviceID parameter specifies a waveform-audio input device handle.
                /// </summary>
                MIXER_OBJECTF_HWAVEIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEIN),  // The uDeviceID parameter specifies a waveform-audio input device handle.

                /// <summary>
                /// The uDeviceID parameter specifies a MIDI output device identifier.
                /// </summary>
                MIXER_OBJECTF_MIDIOUT = 0x30000000,  // The uDeviceID parameter specifies a MIDI output device identifier.

                /// <summary>
                /// The uDeviceID parameter specifies a MIDI output device handle.
                /// </summary>
                MIXER_OBJECTF_HMIDIOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIOUT),  // The uDeviceID parameter specifies a MIDI output device handle. 

                /// <summary>
                /// The  uDeviceID parameter specifies a MIDI input device identifier.
                /// </summary>
                MIXER_OBJECTF_MIDIIN = 0x40000000,  // The  uDeviceID parameter specifies a MIDI input device identifier. 

                /// <summary>
                /// The uDeviceID parameter specifies a MIDI input device handle.
                /// </summary>
                MIXER_OBJECTF_HMIDIIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIIN),  // The uDeviceID parameter specifies a MIDI input device handle. 

                /// <summary>
                /// The uDeviceID parameter specifies an auxiliary audio device identifier.
                /// </summary>
                MIXER_OBJECTF_AUX = 0x50000000  // The uDeviceID parameter specifies an auxiliary audio device identifier. 
            }

            /// <summary>
            /// Flags for use in <see cref="Api.mixerGetLineInfo">mixerGetLineInfo()</see> function
            /// </summary>
            [Flags]
            public enum lineInfoFlags : uint
            {
                /// <summary>
                /// The dwComponentType member of the MIXERLINE structure contains a value that identifies the type of audio line to 
                /// which the specified audio destination is connected.
                /// </summary>
                MIXER_GETLINEINFOF_COMPONENTTYPE = 0x00000003,  // The dwComponentType member of the MIXERLINE structure contains a value that identifies the type of audio line to 
                ///// which the specified audio destination is connected.

                ///// <summary>
                ///// The dwDestination member of the MIXERLINE structure specifies the index of the destination line.
                ///// </summary>
                MIXER_GETLINEINFOF_DESTINATION = 0x00000000,  // The dwDestination member of the MIXERLINE structure specifies the index of the destination line.

                /// <summary>
                /// The dwLineID member of the MIXERLINE structure specifies the unique identifier of an audio line.
                /// </summary>
                MIXER_GETLINEINFOF_LINEID = 0x00000002,  // The dwLineID member of the MIXERLINE structure specifies the unique identifier of an audio line.

                /// <summary>
                /// The dwSource member of the MIXERLINE structure specifies the index of the source that is connecting to the destination.
                /// </summary>
                MIXER_GETLINEINFOF_SOURCE = 0x00000001,  // The dwSource member of the MIXERLINE structure specifies the index of the source that is connecting to the destination.

                /// <summary>
                /// With this query kind, tTarget is the input and the other lookup fields are
                /// ignored.
                /// </summary>
                MIXER_GETLINEINFOF_TARGETTYPE = 0x00000004,  // The Target.dwType member specifies either MIXERLINE_TARGETTYPE_AUX, 
                //// MIXERLINE_TARGETTYPE_MIDIIN, MIXERLINE_TARGETTYPE_MIDIOUT, MIXERLINE_TARGETTYPE_UNDEFINED, 
                /////or MIXERLINE_TARGETTYPE_WAVEIN.

                /// <summary>
                /// Query flag mask.
                /// </summary>
                MIXER_GETLINEINFOF_QUERYMASK = 0x0000000F,  // Query flag mask.

                /// <summary>
                /// The uDeviceID parameter specifies a mixer handle.
                /// </summary>
                MIXER_OBJECTF_HANDLE = 0x80000000,  // The uDeviceID parameter specifies a mixer handle.

                /// <summary>
                /// Because this value is zero, HMIXER equals HANDLE alone, 0x80000000. Passing no
                /// object flag means the argument is read as a mixer device index.
                /// </summary>
                MIXER_OBJECTF_MIXER = 0x00000000,  // mixer device

                MIXER_OBJECTF_HMIXER = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIXER), // mixer handle

                MIXER_OBJECTF_WAVEOUT = 0x10000000,   // waveform-audio output device
                MIXER_OBJECTF_HWAVEOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEOUT),   // waveform-audio output device handle

                MIXER_OBJECTF_WAVEIN = 0x20000000,   // waveform-audio input device

                MIXER_OBJECTF_HWAVEIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEIN),   // waveform-audio input device handle

                MIXER_OBJECTF_MIDIOUT = 0x30000000,   // MIDI output device

                MIXER_OBJECTF_HMIDIOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIOUT),   // MIDI output device handle

                MIXER_OBJECTF_MIDIIN = 0x40000000,   // MIDI input device

                MIXER_OBJECTF_HMIDIIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIIN),   // MIDI input device handle

                MIXER_OBJECTF_AUX = 0x50000000    // auxiliary audio device
            }

            /// <summary>
            /// Flags for use in <see cref="Api.mixerGetLineControls">mixerGetLineControls()</see> function
            /// </summary>
            [Flags]
            public enum lineControlsFlags : uint
            {

                /// <summary>
                /// The dwLineID member of the MIXERLINECONTROLS structure is a valid line identifier.
                /// </summary>
                MIXER_GETLINECONTROLSF_ALL = 0x00000000,  // The dwLineID member of the MIXERLINECONTROLS structure is a valid line identifier.

                ///// <summary>
                ///// The dwControlID member of the MIXERLINECONTROLS structure is a valid control identifier.
                ///// </summary>
                MIXER_GETLINECONTROLSF_ONEBYID = 0x00000001,  // The dwControlID member of the MIXERLINECONTROLS structure is a valid control identifier.

                /// <summary>
                /// The dwControlType member of the MIXERLINECONTROLS structure specifies a valid control type.
                /// </summary>
                MIXER_GETLINECONTROLSF_ONEBYTYPE = 0x00000002,  // The dwControlType member of the MIXERLINECONTROLS structure specifies a valid control type.

                /// <summary>
                /// Query flag mask.
                /// </summary>
                MIXER_GETLINECONTROLSF_QUERYMASK = 0x0000000F,  // Query flag mask.

                /// <summary>
                /// The uDeviceID parameter specifies a mixer handle.
                /// </summary>
                MIXER_OBJECTF_HANDLE = 0x80000000,  // The uDeviceID parameter specifies a mixer handle. 

                /// <summary>
                /// Specifies a mixer device identifier.
                /// </summary>
                MIXER_OBJECTF_MIXER = 0x00000000,  // The uDeviceID parameter specifies a mixer device identifier.

                /// <summary>
                /// Specifies a mixer device's handle.
                /// </summary>
                MIXER_OBJECTF_HMIXER = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIXER), // The uDeviceID parameter specifies a mixer handle. 

                /// <summary>
                /// Specifies a waveform-audio output device identifier
                /// </summary>
                MIXER_OBJECTF_WAVEOUT = 0x10000000,  // The uDeviceID parameter specifies a waveform-audio output device identifier.

                /// <summary>
                /// Specifies a waveform-audio output device handle.
                /// </summary>
                MIXER_OBJECTF_HWAVEOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEOUT),   // The uDeviceID parameter specifies a waveform-audio output device handle.

                /// <summary>
                /// Specifies a waveform-audio input device identifier.
                /// </summary>
                MIXER_OBJECTF_WAVEIN = 0x20000000,   // The uDeviceID parameter specifies a waveform-audio input device identifier.

                /// <summary>
                /// Specifies a waveform-audio input device handle.
                /// </summary>
                MIXER_OBJECTF_HWAVEIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEIN),   // The uDeviceID parameter specifies a waveform-audio input device handle.

                /// <summary>
                /// Specifies a MIDI output device identifier.
                /// </summary>
                MIXER_OBJECTF_MIDIOUT = 0x30000000,   // The uDeviceID parameter specifies a MIDI output device identifier.

                /// <summary>
                /// Specifies a MIDI output device handle.
                /// </summary>
                MIXER_OBJECTF_HMIDIOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIOUT),   // The uDeviceID parameter specifies a MIDI output device handle.

                /// <summary>
                /// Specifies a MIDI input device identifier.
                /// </summary>
                MIXER_OBJECTF_MIDIIN = 0x40000000,   // The uDeviceID parameter specifies a MIDI input device identifier.

                /// <summary>
                /// Specifies a MIDI input device handle.
                /// </summary>
                MIXER_OBJECTF_HMIDIIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIIN),   // The uDeviceID parameter specifies a MIDI input device handle.

                /// <summary>
                /// Specifies a auxiliary audio device identifier.
                /// </summary>
                MIXER_OBJECTF_AUX = 0x50000000    // The uDeviceID parameter specifies an auxiliary audio device identifier.

            }

            /// <summary>
            /// Flags for use in <see cref="Api.mixerGetControlDetails">mixerGetControlDetails()</see> function
            /// </summary>
            [Flags]
            public enum ControlDetailsFlags : uint
            {

                /// <summary>
                /// The uDeviceID parameter specifies a mixer handle.
                /// </summary>
                MIXER_OBJECTF_HANDLE = 0x80000000,     // The uDeviceID parameter specifies a mixer handle.
                /// <summary>
                /// The object flags repeat those of mixerOpenFlags so each API's parameter can be
                /// typed separately. The numeric values must stay identical across all four enums.
                /// </summary>
                MIXER_OBJECTF_MIXER = 0x00000000,      // uMxId is a mixer device identifier. 
                MIXER_OBJECTF_HMIXER = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIXER),   // uMxId is a mixer device handle.
                MIXER_OBJECTF_WAVEOUT = 0x10000000,    // uMxId is a waveform-audio output device identifier. 
                MIXER_OBJECTF_HWAVEOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEOUT),   // uMxId is a waveform-audio output device handle.
                MIXER_OBJECTF_WAVEIN = 0x20000000,     // uMxId is a waveform-audio input device identifier.
                MIXER_OBJECTF_HWAVEIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_WAVEIN),   // uMxId is a waveform-audio input device handle. 
                MIXER_OBJECTF_MIDIOUT = 0x30000000,    // uMxId is a MIDI output device identifier. 
                MIXER_OBJECTF_HMIDIOUT = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIOUT),   // uMxId is a MIDI output device handle.
                MIXER_OBJECTF_MIDIIN = 0x40000000,     // uMxId is a MIDI input device identifier.
                MIXER_OBJECTF_HMIDIIN = (MIXER_OBJECTF_HANDLE | MIXER_OBJECTF_MIDIIN),   // uMxId is a MIDI input device handle. 
                /// <summary>
                /// GET and SET below are both zero, so they compare equal, and ToString on a zero
                /// value returns only one of the names. The call itself decides whether a value is
                /// read or written.
                /// </summary>
                MIXER_OBJECTF_AUX = 0x50000000,   // uMxId is an auxiliary audio device identifier. 

                /// <summary>
                /// Retrieve the control setting.
                /// </summary>
                MIXER_GETCONTROLDETAILSF_VALUE = 0x00000000,

                /// <summary>
                /// Set the control setting.
                /// </summary>
                MIXER_SETCONTROLDETAILSF_VALUE = 0x00000000
            }

            /// <summary>
            /// These bits appear in MIXERCONTROL.fdwControl and can be combined. Test each one with
            /// a bitwise AND rather than by equality.
            /// </summary>
            public enum CONTROLF : uint
            {
                /// <summary>
                /// Control is disabled
                /// </summary>
                MIXERCONTROL_CONTROLF_DISABLED = 0x80000000,

                /// <summary>
                /// When set, every channel shares one value, so the details can be read or written
                /// with cChannels set to 1.
                /// </summary>
                MIXERCONTROL_CONTROLF_UNIFORM = 0x00000001,
                MIXERCONTROL_CONTROLF_MULTIPLE = 0x00000002
            }

            /// <summary>
            /// A control type packs a class in the top nibble (CLASS_MASK), a subclass in the next
            /// (SUBCLASS_MASK), units in the next byte (UNITS_MASK) and an index in the low word.
            /// For example, VOLUME 0x50030001 = CLASS_FADER 0x50000000 | UNITS_UNSIGNED 0x00030000
            /// | 1.
            /// </summary>
            [Flags]
            public enum CONTROLTYPE : uint
            {
                /// <summary>
                /// Several names here share the value zero. A zero subclass or unit therefore
                /// cannot be detected with HasFlag and has to be compared after masking.
                /// </summary>
                MIXERCONTROL_CT_CLASS_CUSTOM = 0x00000000,
                MIXERCONTROL_CT_CLASS_FADER = 0x50000000,
                MIXERCONTROL_CT_CLASS_LIST = 0x70000000,
                /// <summary>
                /// type &amp; MIXERCONTROL_CT_CLASS_MASK gives the class. For example, 0x50030001
                /// &amp; 0xF0000000 = 0x50000000, which is a fader.
                /// </summary>
                MIXERCONTROL_CT_CLASS_MASK = 0xF0000000,
                MIXERCONTROL_CT_CLASS_METER = 0x10000000,
                MIXERCONTROL_CT_CLASS_NUMBER = 0x30000000,
                MIXERCONTROL_CT_CLASS_SLIDER = 0x40000000,
                MIXERCONTROL_CT_CLASS_SWITCH = 0x20000000,
                MIXERCONTROL_CT_CLASS_TIME = 0x60000000,
                MIXERCONTROL_CT_SC_LIST_MULTIPLE = 0x01000000,
                MIXERCONTROL_CT_SC_LIST_SINGLE = 0x00000000,
                MIXERCONTROL_CT_SC_METER_POLLED = 0x00000000,
                MIXERCONTROL_CT_SC_SWITCH_BOOLEAN = 0x00000000,
                MIXERCONTROL_CT_SC_SWITCH_BUTTON = 0x01000000,
                MIXERCONTROL_CT_SC_TIME_MICROSECS = 0x00000000,
                MIXERCONTROL_CT_SC_TIME_MILLISECS = 0x01000000,
                MIXERCONTROL_CT_SUBCLASS_MASK = 0x0F000000,
                MIXERCONTROL_CT_UNITS_BOOLEAN = 0x00010000,
                MIXERCONTROL_CT_UNITS_CUSTOM = 0x00000000,
                MIXERCONTROL_CT_UNITS_DECIBELS = 0x00040000,
                MIXERCONTROL_CT_UNITS_MASK = 0x00FF0000,
                MIXERCONTROL_CT_UNITS_PERCENT = 0x00050000,
                MIXERCONTROL_CT_UNITS_SIGNED = 0x00020000,
                MIXERCONTROL_CT_UNITS_UNSIGNED = 0x00030000,
                /// <summary>
                /// Each full type below is a class, a subclass and units ORed with an index. So
                /// values such as BASS and TREBLE share every field except the low word.
                /// </summary>
                MIXERCONTROL_CONTROLTYPE_BASS = 0x50030002,
                MIXERCONTROL_CONTROLTYPE_BOOLEAN = 0x20010000,
                MIXERCONTROL_CONTROLTYPE_BOOLEANMETER = 0x10010000,
                MIXERCONTROL_CONTROLTYPE_BUTTON = 0x21010000,
                MIXERCONTROL_CONTROLTYPE_CUSTOM = 0x00000000,
                MIXERCONTROL_CONTROLTYPE_DECIBELS = 0x30040000,
                MIXERCONTROL_CONTROLTYPE_EQUALIZER = 0x50030004,
                MIXERCONTROL_CONTROLTYPE_FADER = 0x50030000,
                MIXERCONTROL_CONTROLTYPE_LOUDNESS = 0x20010004,
                MIXERCONTROL_CONTROLTYPE_MICROTIME = 0x60030000,
                MIXERCONTROL_CONTROLTYPE_MILLITIME = 0x61030000,
                MIXERCONTROL_CONTROLTYPE_MIXER = 0x71010001,
                MIXERCONTROL_CONTROLTYPE_MONO = 0x20010003,
                MIXERCONTROL_CONTROLTYPE_MULTIPLESELECT = 0x71010000,
                /// <summary>
                /// MUTE 0x20010002 = CLASS_SWITCH 0x20000000 | UNITS_BOOLEAN 0x00010000 | 2, so its
                /// details are boolean values.
                /// </summary>
                MIXERCONTROL_CONTROLTYPE_MUTE = 0x20010002,
                MIXERCONTROL_CONTROLTYPE_MUX = 0x70010001,
                MIXERCONTROL_CONTROLTYPE_ONOFF = 0x20010001,
                MIXERCONTROL_CONTROLTYPE_PAN = 0x40020001,
                MIXERCONTROL_CONTROLTYPE_PEAKMETER = 0x10020001,
                MIXERCONTROL_CONTROLTYPE_PERCENT = 0x30050000,
                MIXERCONTROL_CONTROLTYPE_QSOUNDPAN = 0x40020002,
                MIXERCONTROL_CONTROLTYPE_SIGNED = 0x30020000,
                MIXERCONTROL_CONTROLTYPE_SIGNEDMETER = 0x10020000,
                MIXERCONTROL_CONTROLTYPE_SINGLESELECT = 0x70010000,
                MIXERCONTROL_CONTROLTYPE_SLIDER = 0x40020000,
                MIXERCONTROL_CONTROLTYPE_STEREOENH = 0x20010005,
                MIXERCONTROL_CONTROLTYPE_TREBLE = 0x50030003,
                MIXERCONTROL_CONTROLTYPE_UNSIGNED = 0x30030000,
                MIXERCONTROL_CONTROLTYPE_UNSIGNEDMETER = 0x10030000,
                MIXERCONTROL_CONTROLTYPE_VOLUME = 0x50030001
            }

            /// <summary>
            /// These are consecutive numbers, not bit flags, despite the attribute. Combining them
            /// with OR gives meaningless values, so compare them by equality or by range.
            /// </summary>
            [Flags]
            public enum COMPONENTTYPE : uint
            {
                /// <summary>
                /// Destination types run from DST_FIRST to DST_LAST (0 to 8) and source types from
                /// SRC_FIRST to SRC_LAST (0x1000 to 0x100A). A range test against these bounds
                /// tells the two kinds apart.
                /// </summary>
                MIXERLINE_COMPONENTTYPE_DST_FIRST = 0x00000000,
                MIXERLINE_COMPONENTTYPE_DST_LAST = 0x00000008,
                MIXERLINE_COMPONENTTYPE_SRC_FIRST = 0x00001000,
                MIXERLINE_COMPONENTTYPE_SRC_LAST = 0x0000100A,
                /// <summary>
                /// Each member is its range's FIRST value plus an offset. For example, SRC_WAVEOUT
                /// = 0x1000 + 8 = 0x1008.
                /// </summary>
                MIXERLINE_COMPONENTTYPE_DST_DIGITAL = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 1), //0x00000001,
                MIXERLINE_COMPONENTTYPE_DST_HEADPHONES = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 5), //0x00000005,
                MIXERLINE_COMPONENTTYPE_DST_LINE = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 2), //0x00000002,
                MIXERLINE_COMPONENTTYPE_DST_MONITOR = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 3), //0x00000003,
                MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 4), //0x00000004,
                MIXERLINE_COMPONENTTYPE_DST_TELEPHONE = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 6), //0x00000006,
                MIXERLINE_COMPONENTTYPE_DST_UNDEFINED = MIXERLINE_COMPONENTTYPE_DST_FIRST, //0x00000000,
                MIXERLINE_COMPONENTTYPE_DST_VOICEIN = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 8), //0x00000008,
                MIXERLINE_COMPONENTTYPE_DST_WAVEIN = (MIXERLINE_COMPONENTTYPE_DST_FIRST + 7), //0x00000007,
                MIXERLINE_COMPONENTTYPE_SRC_ANALOG = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 10), //0x0000100A,
                MIXERLINE_COMPONENTTYPE_SRC_AUXILIARY = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 9), //0x00001009,
                MIXERLINE_COMPONENTTYPE_SRC_COMPACTDISC = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 5), //0x00001005,
                MIXERLINE_COMPONENTTYPE_SRC_DIGITAL = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 1), //0x00001001,
                MIXERLINE_COMPONENTTYPE_SRC_LINE = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 2), //0x00001002,
                MIXERLINE_COMPONENTTYPE_SRC_MICROPHONE = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 3), //0x00001003,
                MIXERLINE_COMPONENTTYPE_SRC_PCSPEAKER = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 7), //0x00001007,
                MIXERLINE_COMPONENTTYPE_SRC_SYNTHESIZER = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 4), //0x00001004,
                MIXERLINE_COMPONENTTYPE_SRC_TELEPHONE = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 6), //0x00001006,
                MIXERLINE_COMPONENTTYPE_SRC_UNDEFINED = MIXERLINE_COMPONENTTYPE_SRC_FIRST, //0x00001000,
                MIXERLINE_COMPONENTTYPE_SRC_WAVEOUT = (MIXERLINE_COMPONENTTYPE_SRC_FIRST + 8) //0x00001008
            }
        }

        /// <summary>
        /// Counting functions for every winmm device family. A result of zero means no devices of
        /// that kind, so any index loop over them runs zero times.
        /// </summary>
        public class Query {
 
            /// <summary>Return the number of mixer devices in the system.
            /// </summary>
            /// <returns>The function returns the number of mixer devices present in the system.</returns>
            ///  <remarks>
            /// If no mixer devices are present, the return value is zero.
            /// </remarks>
            [DllImport("winmm", SetLastError = true)]
            public static extern Int32 mixerGetNumDevs();

            /// <summary>Return the number of auxiliary output devices in the system. </summary>
            /// <returns>The function returns the number of auxiliary output devices present in the system.</returns>
            /// <remarks>
            /// Note that if the function succeeds, the return value can be zero, which means
            /// there are no auxiliary output devices present in the system. 
            /// </remarks>
            [DllImport("winmm.dll", SetLastError = true)]
            public static extern Int32 auxGetNumDevs();

            /// <summary>Retrieves the number of MIDI input devices present in the system.</summary>
            /// <returns>The function returns the number of MIDI input devices present in the system.</returns>
            /// <remarks>A return value of one or higher means that one or more MIDI input devices
            /// are present. A return value of zero means there is no MIDI input support.</remarks>
            [DllImport("winmm.dll", SetLastError = true)]
            public static extern Int32 midiInGetNumDevs();

            /// <summary>Retrieves the number of MIDI output devices present in the system.</summary>
            /// <returns>The function returns the number of MIDI output devices present in the system.</returns>
            /// <remarks>A return value of one or higher means that one or more MIDI output device are present.
            /// A return value of zero means there is no MIDI output support.</remarks>
            [DllImport("winmm.dll", SetLastError = true)]
            public static extern Int32 midiOutGetNumDevs();

            /// <summary>Retrieves the number of waveform-audio input devices present in the system.</summary>
            /// <returns>This function returns the number of waveform-audio input devices present in the system.</returns>
            /// <remarks>A return value of one or higher means that one or more waveform-audio input devices are present.
            /// A return value of zero means there is no waveform-audio input support.</remarks>
            [DllImport("winmm.dll", SetLastError = true)]
            public static extern Int32 waveInGetNumDevs();

            /// <summary>Determines the number of waveform-audio output devices present in the system.</summary>
            /// <returns>The function returns the number of waveform-audio output devices present in the system.</returns>
            /// <remarks>A return value of one or higher means that one or more waveform-audio output devices are present.
            /// A return value of zero means there is no waveform-audio output support.
            /// </remarks>
            [DllImport("winmm.dll", SetLastError = true)]
            public static extern Int32 waveOutGetNumDevs();

        }
    }

}
