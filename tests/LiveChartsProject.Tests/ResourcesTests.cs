/*
 * Checks the resource texts against the way the program reads them. For the neutral, zh-CN and
 * ja-JP resources, every key the program reads must be present, and its highest format placeholder
 * must fit the number of arguments its callers pass. A second test reads LanguageManager itself:
 * an unknown key comes back as its name in brackets, and a known key gives its English text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using LiveChartsProject;
using Xunit;

namespace LiveChartsProject.Tests
{
    public class ResourcesTests
    {
        /// <summary>Every key the program reads through LanguageManager.Instance[...], with the
        /// number of arguments its callers pass to string.Format (0: the text is used as it is).</summary>
        private static readonly Dictionary<string, int> KeysReadByTheProgram = new Dictionary<string, int>
        {
            { "Msg_LowCoreWarning", 1 }, { "Msg_Warning", 0 }, { "Msg_TerminateProcess", 0 }, { "Msg_TerminateTitle", 0 },
            { "Dialog_XmlFilter", 0 },
            { "Ribbon_Tip_SaveResults", 0 }, { "Ribbon_Tip_StopRun", 0 }, { "Ribbon_Tip_Abort", 0 },
            { "Ribbon_Tip_ResetSolutionControls", 0 }, { "Ribbon_Tip_MonitorProbeLocation", 0 },
            { "Ribbon_Tip_DockAllPlots", 0 }, { "Ribbon_Tip_PauseRun", 0 }, { "Ribbon_Tip_DataTooltip", 0 },
            { "Ribbon_Tip_Screenshot", 1 },
            { "Status_CurrentDirectory", 0 }, { "Status_TimeElapsed", 2 },
            { "Progress_Loading", 0 }, { "Progress_SweepStep", 3 }, { "Progress_SweepStepPaused", 3 },
            { "Progress_Tip_CurrentSweep", 1 }, { "Progress_Tip_SweepsPerStep", 1 }, { "Progress_Tip_CurrentStep", 1 },
            { "Progress_Tip_NumberOfSteps", 1 }, { "Progress_Tip_CurrentSweepFull", 1 }, { "Progress_Tip_TotalSweeps", 1 },
            { "Progress_Tip_RenderRate", 1 },
            { "DataGrid_Variable", 0 }, { "DataGrid_CurrentValue", 0 }, { "DataGrid_LowestValue", 0 },
            { "DataGrid_HighestValue", 0 }, { "DataGrid_ChangeInValue", 0 }
        };

        [Theory]
        [InlineData("")]
        [InlineData("zh-CN")]
        [InlineData("ja-JP")]
        public void every_key_read_is_in_the_language_and_takes_its_callers_arguments(string culture)
        {
            // The resource base LanguageManager reads, without falling back to the neutral texts.
            var resources = new ResourceManager("LiveChartsProject.Properties.Resources", typeof(LanguageManager).Assembly)
                .GetResourceSet(CultureInfo.GetCultureInfo(culture), true, false);
            // A null set means nothing could be loaded for that culture, since parent cultures are
            // not tried. The culture "" is the invariant one, i.e. the neutral resources
            // themselves.
            Assert.NotNull(resources);

            foreach (var (key, arguments) in KeysReadByTheProgram)
            {
                string text = resources.GetString(key);
                Assert.True(text != null, culture + " lacks " + key);
                // Texts used as they are pass no arguments, so any braces in them go unchecked.
                if (arguments == 0) continue;
                // Null arguments are enough here, because only the placeholder indexes matter. The
                // call must succeed with the stated count and throw with one fewer, so the highest
                // index is exactly count - 1. E.g. Progress_SweepStep, with 3, must use {2} and
                // nothing above it.
                string.Format(text, new object[arguments]);
                Assert.Throws<FormatException>(() => string.Format(text, new object[arguments - 1]));
            }
        }

        [Fact]
        public void an_unknown_key_shows_in_brackets()
        {
            // An unknown key gives its name in brackets, not null or an exception. The English
            // check on the next line depends on the culture the tests run under.
            Assert.Equal("[No_Such_Key]", LanguageManager.Instance["No_Such_Key"]);
            Assert.Equal("Warning", LanguageManager.Instance["Msg_Warning"]);
        }
    }
}
