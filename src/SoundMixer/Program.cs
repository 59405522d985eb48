/*
 * Command-line tool over the Windows multimedia mixer API, reached through the XP wrappers. Main
 * checks the arguments and may first call Set, which writes one control value on the first mixer
 * that has the control ID. It then calls List, which opens each mixer by index, walks its
 * destinations and their source lines through Line, and prints each line's controls via Print and
 * Values. Details builds the unmanaged value buffer that Set and Values share, and each of them
 * frees it. Every nonzero API result goes through Check, whose ExternalException Main turns into
 * exit code 1.
 */
using System;
using System.Runtime.InteropServices;
using Win32;

namespace SoundMixer
{
    /// <summary>
    /// Lists every mixer's lines and controls with their current values, having first set one
    /// control when its ID and a value are given.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The mixer API returns this when a mixer has no control with the requested ID. Set takes
        /// it to mean "try the next mixer", not a failure.
        /// </summary>
        const Int32 MIXERR_INVALCONTROL = 1025;

        public static Int32 Main(string[] args)
        {
            Int32 controlID = 0, value = 0;
            // No arguments only lists. Exactly two integers set a control and then list. Anything
            // else, such as one argument or a non-numeric value, prints usage and returns 1.
            if (args.Length != 0 && (args.Length != 2 || !Int32.TryParse(args[0], out controlID) || !Int32.TryParse(args[1], out value)))
                return Fail("usage: SoundMixer [<control id> <value>]");
            try
            {
                // Setting comes before listing so the listing shows the new value. False means
                // every mixer answered MIXERR_INVALCONTROL, or there are no mixers and the loop
                // never ran.
                if (args.Length == 2 && !Set(controlID, value))
                    return Fail("no mixer has control " + controlID);
                List();
                return 0;
            }
            catch (ExternalException e)
            {
                // Any API failure that Check raises in Set or List ends here, as a message on
                // standard error and exit code 1.
                return Fail(e.Message);
            }
        }

        static Int32 Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 1;
        }

        /// <summary>
        /// Turns the mixer API's 0-for-success convention into an exception that carries the call
        /// name in its message and the result code as its ErrorCode.
        /// </summary>
        static void Check(Int32 result, string call)
        {
            if (result != 0)
                throw new ExternalException(call + " returned " + result, result);
        }

        /// <summary>
        /// Sets the control on the first mixer that has it, every channel to the value.
        /// </summary>
        static bool Set(Int32 controlID, Int32 value)
        {
            // The mixer count is queried again on each pass. The mixer index itself is passed as
            // the object, hence MIXER_OBJECTF_MIXER rather than an opened handle.
            for (Int32 mixer = 0; mixer < XP.Api.mixerGetNumDevs(); mixer++)
            {
                // Only one channel is sent, so the value applies to the control as a whole.
                // ProgramTests expects a stereo volume set to 12345 to read back as "12345 12345".
                XP.Structs.MIXERCONTROLDETAILS details = Details(controlID, 1);
                Marshal.WriteInt32(details.paDetails, value);
                Int32 result = XP.Api.mixerSetControlDetails(new IntPtr(mixer), ref details, XP.Enums.ControlDetailsFlags.MIXER_SETCONTROLDETAILSF_VALUE | XP.Enums.ControlDetailsFlags.MIXER_OBJECTF_MIXER);
                // The buffer is freed right after the call and before Check can throw, so the
                // throwing path does not skip the free.
                Marshal.FreeHGlobal(details.paDetails);
                // Any other result ends the search: 0 returns true, and any other error throws.
                if (result != MIXERR_INVALCONTROL)
                {
                    Check(result, "mixerSetControlDetails");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each mixer index, reads the capabilities for its name and destination count and
        /// opens a handle. Prints each destination and its sources, and closes the handle even if
        /// printing throws. Finally prints the counts of the other device kinds.
        /// </summary>
        static void List()
        {
            for (Int32 mixer = 0; mixer < XP.Api.mixerGetNumDevs(); mixer++)
            {
                XP.Structs.MIXERCAPS caps = new XP.Structs.MIXERCAPS();
                Check(XP.Api.mixerGetDevCaps(mixer, ref caps, Marshal.SizeOf(caps)), "mixerGetDevCaps");
                Console.WriteLine("Mixer " + mixer + ": " + caps.szPname);
                IntPtr hmx;
                // Line, Print and Values use this handle with MIXER_OBJECTF_HMIXER.
                Check(XP.Api.mixerOpen(out hmx, mixer, IntPtr.Zero, IntPtr.Zero, XP.Enums.mixerOpenFlags.MIXER_OBJECTF_MIXER), "mixerOpen");
                try
                {
                    for (Int32 destination = 0; destination < caps.cDestinations; destination++)
                    {
                        // Source is 0 here because a destination query selects by dwDestination.
                        // The returned line's cConnections gives the number of sources to walk.
                        XP.Structs.MIXERLINE line = Line(hmx, destination, 0, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_DESTINATION);
                        Print(hmx, line, "  ", "Destination " + destination);
                        for (Int32 source = 0; source < line.cConnections; source++)
                            Print(hmx, Line(hmx, destination, source, XP.Enums.lineInfoFlags.MIXER_GETLINEINFOF_SOURCE), "    ", "Source " + source);
                    }
                }
                finally
                {
                    Check(XP.Api.mixerClose(hmx), "mixerClose");
                }
            }
            Console.WriteLine("Wave out devices: " + XP.Query.waveOutGetNumDevs());
            Console.WriteLine("Wave in devices: " + XP.Query.waveInGetNumDevs());
            Console.WriteLine("MIDI out devices: " + XP.Query.midiOutGetNumDevs());
            Console.WriteLine("MIDI in devices: " + XP.Query.midiInGetNumDevs());
            Console.WriteLine("Aux devices: " + XP.Query.auxGetNumDevs());
        }

        /// <summary>
        /// Fills only the size and the index fields the query uses, then returns the line as the
        /// API filled it. MIXER_OBJECTF_HMIXER is added because hmx is an open handle, not a device
        /// index.
        /// </summary>
        static XP.Structs.MIXERLINE Line(IntPtr hmx, Int32 destination, Int32 source, XP.Enums.lineInfoFlags query)
        {
            XP.Structs.MIXERLINE line = new XP.Structs.MIXERLINE();
            line.cbStruct = Marshal.SizeOf(line);
            line.dwDestination = destination;
            line.dwSource = source;
            Check(XP.Api.mixerGetLineInfo(hmx, ref line, query | XP.Enums.lineInfoFlags.MIXER_OBJECTF_HMIXER), "mixerGetLineInfo");
            return line;
        }

        /// <summary>
        /// Prints the line, then each of its controls with its values.
        /// </summary>
        static void Print(IntPtr hmx, XP.Structs.MIXERLINE line, string indent, string title)
        {
            Console.WriteLine(indent + title + ": " + line.szName + " (" + line.dwComponentType + ", channels " + line.cChannels + ")");
            // The controls come back packed in one unmanaged array, one marshalled MIXERCONTROL of
            // cbmxctrl bytes each. The array is sized from the line's cControls.
            Int32 cbmxctrl = Marshal.SizeOf(typeof(XP.Structs.MIXERCONTROL));
            XP.Structs.MIXERLINECONTROLS controls = new XP.Structs.MIXERLINECONTROLS();
            controls.cbStruct = (UInt32)Marshal.SizeOf(controls);
            controls.dwLineID = (UInt32)line.dwLineID;
            controls.cControls = (UInt32)line.cControls;
            controls.cbmxctrl = (UInt32)cbmxctrl;
            controls.pamxctrl = Marshal.AllocHGlobal(cbmxctrl * line.cControls);
            try
            {
                Check(XP.Api.mixerGetLineControls(hmx, ref controls, XP.Enums.lineControlsFlags.MIXER_GETLINECONTROLSF_ALL | XP.Enums.lineControlsFlags.MIXER_OBJECTF_HMIXER), "mixerGetLineControls");
                for (Int32 i = 0; i < line.cControls; i++)
                {
                    // Element i starts at byte offset i * cbmxctrl. For example, the third control
                    // starts at pamxctrl + 2 * cbmxctrl.
                    XP.Structs.MIXERCONTROL control = Marshal.PtrToStructure<XP.Structs.MIXERCONTROL>(controls.pamxctrl + i * cbmxctrl);
                    // The line's channel count is passed on so that Values can read one value per
                    // channel.
                    Console.WriteLine(indent + "  Control " + control.dwControlID + ": " + control.szName + " (" + control.dwControlType + ") = " + Values(hmx, control, line.cChannels));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(controls.pamxctrl);
            }
        }

        /// <summary>
        /// Reads one value a channel, or one for a UNIFORM control.
        /// </summary>
        static string Values(IntPtr hmx, XP.Structs.MIXERCONTROL control, Int32 channels)
        {
            // A UNIFORM control holds one value for all channels, and asking it for more fails. So
            // a stereo line's mute prints "1" while its volume prints two numbers, such as "1000
            // 2000".
            if ((control.fdwControl & XP.Enums.CONTROLF.MIXERCONTROL_CONTROLF_UNIFORM) != 0)
                channels = 1;
            XP.Structs.MIXERCONTROLDETAILS details = Details(control.dwControlID, channels);
            try
            {
                Check(XP.Api.mixerGetControlDetails(hmx, ref details, XP.Enums.ControlDetailsFlags.MIXER_GETCONTROLDETAILSF_VALUE | XP.Enums.ControlDetailsFlags.MIXER_OBJECTF_HMIXER), "mixerGetControlDetails");
                Int32[] values = new Int32[channels];
                // Each value is read as a signed 32-bit integer, matching the 4-byte cbDetails
                // that Details sets.
                Marshal.Copy(details.paDetails, values, 0, values.Length);
                return String.Join(" ", values);
            }
            finally
            {
                Marshal.FreeHGlobal(details.paDetails);
            }
        }

        /// <summary>
        /// Details of 4-byte values, with a buffer that the caller frees.
        /// </summary>
        static XP.Structs.MIXERCONTROLDETAILS Details(Int32 controlID, Int32 channels)
        {
            XP.Structs.MIXERCONTROLDETAILS details = new XP.Structs.MIXERCONTROLDETAILS();
            details.cbStruct = Marshal.SizeOf(details);
            details.dwControlID = controlID;
            details.cChannels = channels;
            details.cbDetails = Marshal.SizeOf(typeof(Int32));
            // For 2 channels the buffer is 2 * 4 = 8 bytes. Set frees it after the set call, and
            // Values frees it in a finally block.
            details.paDetails = Marshal.AllocHGlobal(details.cbDetails * channels);
            return details;
        }
    }
}
