/*
 * Runs Program.Main in-process with standard output captured and checks the shape of the listing.
 * It then sets a volume from the command line and checks that both channels show it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SoundMixer.Tests
{
    public class ProgramTests
    {
        static (Int32, string) Run(params string[] args)
        {
            // Console.Out is swapped for a StringWriter and restored in finally, even if Main
            // throws. Standard error is not captured.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return (Program.Main(args), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ListsTheCardAndSetsAVolume()
        {
            (Int32 code, string listing) = Run();
            Assert.Equal(0, code);
            Assert.Equal(2, Regex.Matches(listing, "^  Destination ", RegexOptions.Multiline).Count);
            Assert.Equal(3, Regex.Matches(listing, "^    Source ", RegexOptions.Multiline).Count);
            Assert.Equal(8, Regex.Matches(listing, @"Control \d+: .* = \d+").Count);
            Assert.Matches(@"Speakers Mute \(MIXERCONTROL_CONTROLTYPE_MUTE\) = \d\n", listing);

            // Takes the ID from a volume line that shows two channel values, so the set below
            // targets a stereo control.
            string volume = Regex.Match(listing, @"Control (\d+): \w+ Volume \(MIXERCONTROL_CONTROLTYPE_VOLUME\) = \d+ \d+").Groups[1].Value;
            (code, listing) = Run(volume, "12345");
            Assert.Equal(0, code);
            Assert.Matches("Control " + volume + @": .* = 12345 12345\n", listing);

            // An ID that no mixer has gives exit code 1.
            Assert.Equal(1, Run("9999", "1").Item1);
        }
    }
}
