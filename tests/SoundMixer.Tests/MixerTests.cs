/*
 * Calls the XP mixer wrappers directly on mixer 0, addressed by device index through
 * MIXER_OBJECTF_MIXER except where a test opens a handle. The helpers set the cbStruct fields and
 * allocate and free the unmanaged control and value buffers. They also look up the speakers
 * destination and its controls by type. The facts check the card's layout: two destinations, three
 * sources, and volume and mute on the speakers. They also check the error code for each kind of
 * bad index, ID, flag or channel count, and that values set are read back unchanged.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Win32;
using Xunit;

// The card is one per process: tests that set values must not run beside tests that read them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoundMixer.Tests
{
    public class MixerTests
    {
        /// <summary>
        /// These are the result codes the wrappers return as plain Int32 values, and the assertions
        /// compare against them directly.
        /// </summary>
        const Int32 MMSYSERR_BADDEVICEID = 2, MMSYSERR_INVALHANDLE = 5, MMSYSERR_INVALFLAG = 10, MMSYSERR_INVALPARAM = 11;
        const Int32 MIXERR_INVALLINE = 1024, MIXERR_INVALCONTROL = 1025;
        const Int32 MIXERLINE_TARGETTYPE_WAVEIN = 2;
        /// <summary>
        /// Short name for the object flag that makes hmxobj a device index. It is ORed with a query
        /// flag.
        /// </summary>
        const XP.Enums.lineInfoFlags MIXER = XP.Enums.lineInfoFlags.MIXER_OBJECTF_MIXER;
        /// <summary>
        /// Device index 0, passed in the pointer-typed hmxobj argument.
        /// </summary>
        static readonly IntPtr Mixer0 = IntPtr.Zero;

        static Int32 GetLine(IntPtr hmxobj, XP.Enums.lineInfoFlags flags, ref XP.Structs.MIXERLINE line)
        {
            // Set on every call, so callers fill in only the fields their query selects by.
            line.cbStruct = Marshal.SizeOf(line);
            return XP.Api.mixerGetLineInfo(hmxobj, ref line, flags);
        }

        static XP.Structs.MIXERLINE Speakers()
        {
            // Selects the line by component type, so the speakers destination is found without
            // knowing its index. The assertion fails the calling test if no such line exists.
            XP.Structs.MIXERLINE line = new XP.Structs.MIXERLINE { dwComponentType = XP.Enums.COMPONENTTYPE.MIXERLINE_COMPONENTTYPE_DST_SPEAKERS };
            Assert.Equal(0, GetLine(Mixer0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_COMPONENTTYPE | MIXER, ref line));
            return line;
        }

        /// <summary>
        /// The caller sets cControls first. It sizes the buffer and tells the API how many entries
        /// to fill.
        /// </summary>
        static Int32 GetControls(ref XP.Structs.MIXERLINECONTROLS mxlc, XP.Enums.lineControlsFlags query, out XP.Structs.MIXERCONTROL[] controls)
        {
            Int32 cbmxctrl = Marshal.SizeOf(typeof(XP.Structs.MIXERCONTROL));
            mxlc.cbStruct = (UInt32)Marshal.SizeOf(mxlc);
            mxlc.cbmxctrl = (UInt32)cbmxctrl;
            mxlc.pamxctrl = Marshal.AllocHGlobal(cbmxctrl * (Int32)mxlc.cControls);
            try
            {
                // mxlc is passed by ref so that fields the API fills in, such as dwLineID after a
                // ONEBYID query, reach the caller.
                Int32 result = XP.Api.mixerGetLineControls(Mixer0, ref mxlc, query | XP.Enums.lineControlsFlags.MIXER_OBJECTF_MIXER);
                // On failure the array is empty, so a test that checks only the result code never
                // reads the buffer. On success the array holds one element per requested control.
                controls = new XP.Structs.MIXERCONTROL[result == 0 ? mxlc.cControls : 0];
                for (Int32 i = 0; i < controls.Length; i++)
                    controls[i] = Marshal.PtrToStructure<XP.Structs.MIXERCONTROL>(mxlc.pamxctrl + i * cbmxctrl);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(mxlc.pamxctrl);
            }
        }

        static XP.Structs.MIXERCONTROL SpeakersControl(XP.Enums.CONTROLTYPE type)
        {
            // ONEBYTYPE returns the single control of that type on the line, so one entry is
            // enough.
            XP.Structs.MIXERLINECONTROLS mxlc = new XP.Structs.MIXERLINECONTROLS { dwLineID = (UInt32)Speakers().dwLineID, dwControlType = type, cControls = 1 };
            Assert.Equal(0, GetControls(ref mxlc, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ONEBYTYPE, out XP.Structs.MIXERCONTROL[] controls));
            return controls[0];
        }

        /// <summary>
        /// Reads the control's values into values, or sets them from it: one a channel.
        /// </summary>
        static Int32 Details(bool set, Int32 controlID, Int32[] values)
        {
            XP.Structs.MIXERCONTROLDETAILS details = new XP.Structs.MIXERCONTROLDETAILS();
            details.cbStruct = Marshal.SizeOf(details);
            details.dwControlID = controlID;
            // cChannels comes from the array length, so the caller picks the count: two for the
            // stereo volume, one for a uniform control.
            details.cChannels = values.Length;
            details.cbDetails = sizeof(Int32);
            details.paDetails = Marshal.AllocHGlobal(sizeof(Int32) * values.Length);
            try
            {
                // Copying in before the call supplies the values for a set. Copying out afterwards
                // gives a get its results.
                Marshal.Copy(values, 0, details.paDetails, values.Length);
                Int32 result = set
                    ? XP.Api.mixerSetControlDetails(Mixer0, ref details, XP.Enums.ControlDetailsFlags.MIXER_SETCONTROLDETAILSF_VALUE | XP.Enums.ControlDetailsFlags.MIXER_OBJECTF_MIXER)
                    : XP.Api.mixerGetControlDetails(Mixer0, ref details, XP.Enums.ControlDetailsFlags.MIXER_GETCONTROLDETAILSF_VALUE | XP.Enums.ControlDetailsFlags.MIXER_OBJECTF_MIXER);
                Marshal.Copy(details.paDetails, values, 0, values.Length);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(details.paDetails);
            }
        }

        [Fact]
        public void CountsMixersAndReadsTheirCapabilities()
        {
            // The Api and Query wrappers must agree on the count, and the last index must be
            // valid.
            Int32 count = XP.Api.mixerGetNumDevs();
            Assert.Equal(count, XP.Query.mixerGetNumDevs());
            XP.Structs.MIXERCAPS caps = new XP.Structs.MIXERCAPS();
            Assert.Equal(0, XP.Api.mixerGetDevCaps(count - 1, ref caps, Marshal.SizeOf(caps)));
            Assert.Equal("Stand-in Sound Card", caps.szPname);
            Assert.Equal(2, caps.cDestinations);
            // An index equal to the count is one past the end, which gives MMSYSERR_BADDEVICEID.
            Assert.Equal(MMSYSERR_BADDEVICEID, XP.Api.mixerGetDevCaps(count, ref caps, Marshal.SizeOf(caps)));
        }

        [Fact]
        public void OpensUsesAndClosesAHandle()
        {
            XP.Enums.lineInfoFlags byHandle = XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_DESTINATION | XP.Enums.lineInfoFlags.MIXER_OBJECTF_HMIXER;
            XP.Structs.MIXERLINE line = new XP.Structs.MIXERLINE();
            Assert.Equal(0, XP.Api.mixerOpen(out IntPtr hmx, 0, IntPtr.Zero, IntPtr.Zero, XP.Enums.mixerOpenFlags.MIXER_OBJECTF_MIXER));
            Assert.Equal(0, GetLine(hmx, byHandle, ref line));
            // A wave-out object flag with no query flag is rejected as MMSYSERR_INVALFLAG, even
            // though the handle is still open.
            Assert.Equal(MMSYSERR_INVALFLAG, GetLine(hmx, XP.Enums.lineInfoFlags.MIXER_OBJECTF_HWAVEOUT, ref line));
            Assert.Equal(0, XP.Api.mixerClose(hmx));
            // After close the handle is invalid for queries, and closing it a second time fails
            // the same way.
            Assert.Equal(MMSYSERR_INVALHANDLE, GetLine(hmx, byHandle, ref line));
            Assert.Equal(MMSYSERR_INVALHANDLE, XP.Api.mixerClose(hmx));
        }

        [Fact]
        public void ReadsEveryLineAndFindsItAgain()
        {
            XP.Structs.MIXERCAPS caps = new XP.Structs.MIXERCAPS();
            Assert.Equal(0, XP.Api.mixerGetDevCaps(0, ref caps, Marshal.SizeOf(caps)));
            Int32 sources = 0;
            for (Int32 d = 0; d < caps.cDestinations; d++)
            {
                XP.Structs.MIXERLINE destination = new XP.Structs.MIXERLINE { dwDestination = d };
                Assert.Equal(0, GetLine(Mixer0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_DESTINATION | MIXER, ref destination));
                Assert.InRange(destination.dwComponentType, XP.Enums.COMPONENTTYPE.MIXERLINE_COMPONENTTYPE_DST_FIRST, XP.Enums.COMPONENTTYPE.MIXERLINE_COMPONENTTYPE_DST_LAST);
                // sources counts every source across all destinations, and the card's layout gives
                // 3.
                for (Int32 s = 0; s < destination.cConnections; s++, sources++)
                {
                    XP.Structs.MIXERLINE source = new XP.Structs.MIXERLINE { dwDestination = d, dwSource = s };
                    Assert.Equal(0, GetLine(Mixer0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_SOURCE | MIXER, ref source));
                    Assert.InRange(source.dwComponentType, XP.Enums.COMPONENTTYPE.MIXERLINE_COMPONENTTYPE_SRC_FIRST, XP.Enums.COMPONENTTYPE.MIXERLINE_COMPONENTTYPE_SRC_LAST);
                    // Looking the source up again by its dwLineID must map back to the same
                    // destination, source index and name.
                    XP.Structs.MIXERLINE found = new XP.Structs.MIXERLINE { dwLineID = source.dwLineID };
                    Assert.Equal(0, GetLine(Mixer0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_LINEID | MIXER, ref found));
                    Assert.Equal((d, s, source.szName), (found.dwDestination, found.dwSource, found.szName));
                }
            }
            Assert.Equal(3, sources);

            XP.Structs.MIXERLINE speakers = Speakers();
            // The speakers line is destination 0 and has two channels.
            Assert.Equal((0, 2, "Speakers"), (speakers.dwDestination, speakers.cChannels, speakers.szName));
            // A TARGETTYPE query selects a line by the device it connects to. The wave-in target
            // resolves to the wave-in destination.
            XP.Structs.MIXERLINE waveIn = new XP.Structs.MIXERLINE { tTarget = new XP.Structs.TARGET { dwType = MIXERLINE_TARGETTYPE_WAVEIN } };
            Assert.Equal(0, GetLine(Mixer0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_TARGETTYPE | MIXER, ref waveIn));
            Assert.Equal(XP.Enums.COMPONENTTYPE.MIXERLINE_COMPONENTTYPE_DST_WAVEIN, waveIn.dwComponentType);

            // cDestinations is one past the last valid destination index, so this query gives
            // MIXERR_INVALLINE.
            XP.Structs.MIXERLINE missing = new XP.Structs.MIXERLINE { dwDestination = caps.cDestinations };
            Assert.Equal(MIXERR_INVALLINE, GetLine(Mixer0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_DESTINATION | MIXER, ref missing));
        }

        [Fact]
        public void ReadsControlsAllByIdAndByType()
        {
            XP.Structs.MIXERLINE speakers = Speakers();
            // cControls is taken from the line so that the ALL query has room for every control.
            XP.Structs.MIXERLINECONTROLS all = new XP.Structs.MIXERLINECONTROLS { dwLineID = (UInt32)speakers.dwLineID, cControls = (UInt32)speakers.cControls };
            Assert.Equal(0, GetControls(ref all, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ALL, out XP.Structs.MIXERCONTROL[] controls));
            // Order matters: index 0 is volume and index 1 is mute in the checks below.
            Assert.Equal(new[] { XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_VOLUME, XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_MUTE }, controls.Select(c => c.dwControlType));

            // ONEBYID is given no line ID. The API fills dwLineID in, and the next assertion
            // checks it against the speakers line.
            XP.Structs.MIXERLINECONTROLS byID = new XP.Structs.MIXERLINECONTROLS { dwControlID = (UInt32)controls[1].dwControlID, cControls = 1 };
            Assert.Equal(0, GetControls(ref byID, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ONEBYID, out XP.Structs.MIXERCONTROL[] one));
            Assert.Equal((speakers.dwLineID, controls[1].szName), ((Int32)byID.dwLineID, one[0].szName));

            XP.Structs.MIXERCONTROL volume = SpeakersControl(XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_VOLUME);
            // The volume bounds run from 0 to 65535, the range the value tests below rely on.
            Assert.Equal((controls[0].dwControlID, 0, 65535), (volume.dwControlID, volume.Bounds[0], volume.Bounds[1]));

            // 9999 is used as an ID that no control has, and later as a line ID that no line has.
            byID.dwControlID = 9999;
            Assert.Equal(MIXERR_INVALCONTROL, GetControls(ref byID, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ONEBYID, out one));
            // The speakers have no bass control, so a type query for one fails the same way an
            // unknown ID does.
            XP.Structs.MIXERLINECONTROLS byType = new XP.Structs.MIXERLINECONTROLS { dwLineID = (UInt32)speakers.dwLineID, dwControlType = XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_BASS, cControls = 1 };
            Assert.Equal(MIXERR_INVALCONTROL, GetControls(ref byType, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ONEBYTYPE, out one));
            all.dwLineID = 9999;
            Assert.Equal(MIXERR_INVALLINE, GetControls(ref all, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ALL, out one));
        }

        [Fact]
        public void ReadsOneValueAChannelOrOneForAUniformControl()
        {
            Int32[] volume = new Int32[2], mute = new Int32[1];
            // The stereo volume gives two values, each within its 0 to 65535 bounds.
            Assert.Equal(0, Details(false, SpeakersControl(XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_VOLUME).dwControlID, volume));
            Assert.All(volume, v => Assert.InRange(v, 0, 65535));
            XP.Structs.MIXERCONTROL muteControl = SpeakersControl(XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_MUTE);
            Assert.True(muteControl.fdwControl.HasFlag(XP.Enums.CONTROLF.MIXERCONTROL_CONTROLF_UNIFORM));
            // Mute is UNIFORM, so one value is read, and it is 0 or 1.
            Assert.Equal(0, Details(false, muteControl.dwControlID, mute));
            Assert.InRange(mute[0], 0, 1);

            // Asking a UNIFORM control for three channels gives MMSYSERR_INVALPARAM. This is why
            // Program's Values drops to one channel for such controls.
            Assert.Equal(MMSYSERR_INVALPARAM, Details(false, muteControl.dwControlID, new Int32[3]));
            Assert.Equal(MIXERR_INVALCONTROL, Details(false, 9999, mute));
        }

        [Fact]
        public void SetsTheSpeakersVolumeAndMute()
        {
            Int32 volume = SpeakersControl(XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_VOLUME).dwControlID;
            Int32 mute = SpeakersControl(XP.Enums.CONTROLTYPE.MIXERCONTROL_CONTROLTYPE_MUTE).dwControlID;
            // Different values, 1000 and 2000, show that the two channels are set separately.
            Assert.Equal(0, Details(true, volume, new[] { 1000, 2000 }));
            Assert.Equal(0, Details(true, mute, new[] { 1 }));
            // 65536 is one above the volume maximum, so the whole set is rejected. The read-back
            // below shows the first channel kept 1000 instead of taking 3000.
            Assert.Equal(MMSYSERR_INVALPARAM, Details(true, volume, new[] { 3000, 65536 }));

            Int32[] volumes = new Int32[2], muted = new Int32[1];
            Assert.Equal(0, Details(false, volume, volumes));
            Assert.Equal(0, Details(false, mute, muted));
            Assert.Equal(new[] { 1000, 2000 }, volumes);
            Assert.Equal(new[] { 1 }, muted);
        }

        [Fact]
        public void CountsTheOtherDevicesThroughQuery()
        {
            // These five counts are the same ones Program's listing prints.
            Assert.Equal((1, 1), (XP.Query.waveOutGetNumDevs(), XP.Query.waveInGetNumDevs()));
            Assert.Equal((0, 0, 0), (XP.Query.midiOutGetNumDevs(), XP.Query.midiInGetNumDevs(), XP.Query.auxGetNumDevs()));
        }
    }
}
