/*
 * Checks with xUnit how globals formats durations and tracks a run: the minute and second
 * formatters, the scaling of resfac and the moment its change event fires, the sweep count read
 * from the P1 series, and the end-of-run test. The run-state tests write straight into the static
 * dataStore, so each one sets sortedValues, lsweep and lstep itself before it checks anything.
 */
using System.Collections.Generic;
using LiveChartsProject;
using Xunit;

namespace LiveChartsProject.Tests
{
    public class TimeFormatTests
    {
        [Theory]
        [InlineData(75, "1h 15m")]
        [InlineData(1500, "25h 0m")]
        public void time_h_m_folds_days_into_hours(double minutes, string expected)
        {
            // 75 minutes gives 1h 15m. 1500 minutes gives 25h with no day part.
            Assert.Equal(expected, globals.time_h_m(minutes));
        }

        [Theory]
        [InlineData(125, "2m 5s")]
        [InlineData(3725, "62m 5s")]
        [InlineData(90000, "1500m 0s")]
        public void time_m_s_folds_hours_and_days_into_minutes(double seconds, string expected)
        {
            // 3725 s is 62 min 5 s and 90000 s is 1500 min, so neither hours nor days appear.
            Assert.Equal(expected, globals.time_m_s(seconds));
        }
    }

    /// <summary>globals is static and its end override is one-way, so the tests that touch its run
    /// state share this one collection, which runs them one at a time.</summary>
    [Collection("globals run state")]
    public class GlobalsRunStateTests
    {
        [Fact]
        public void dynamicVariables_scales_resfac_and_raises_the_change_before_storing()
        {
            // Starts from a known value: 0.001 is stored as 0.1, which lets the handler's reading
            // show whether it saw the old or the new resfac.
            globals.dynamicVariables(0.001f);
            float seenInHandler = float.NaN;
            globals.varChange handler = () => seenInHandler = globals.dataStore.resfac;
            globals.resfacChange_event += handler;
            try
            {
                globals.dynamicVariables(0.25f);
            }
            finally
            {
                // The event is static, so the handler is removed even when the call throws;
                // otherwise later tests calling dynamicVariables would run it.
                globals.resfacChange_event -= handler;
            }
            // The handler saw 0.1, the previous value, so the event fires before storing; 0.25 is
            // then kept as 25, a factor of 100.
            Assert.Equal(0.1f, seenInHandler, 4);
            Assert.Equal(25f, globals.dataStore.resfac, 4);
        }

        /// <summary>Fills sortedValues by hand as dataStoreConstructor and setFortranData would
        /// (both load WPF, which cannot load here): every kind holds one series per variable, here
        /// "P1" with the given number of sweeps.</summary>
        private static void RecordSweeps(int sweeps)
        {
            globals.dataStore.sortedValues = new Dictionary<string, Dictionary<string, List<float>>>();
            foreach (var kind in new[] { "Value", "ValueChange", "Low", "High", "Max", "Error", "ErrorChange", "NetSource" })
            {
                // U1 holds seven more entries than P1, so counting any series other than P1 gives
                // a different number.
                globals.dataStore.sortedValues[kind] = new Dictionary<string, List<float>>
                {
                    { "P1", new List<float>(new float[sweeps]) },
                    { "U1", new List<float>(new float[sweeps + 7]) }
                };
            }
        }

        [Fact]
        public void getCurrentSweep_counts_the_recorded_P1_values()
        {
            // With no series recorded the count is 0 rather than an exception.
            globals.dataStore.sortedValues = null;
            Assert.Equal(0, globals.getCurrentSweep());

            RecordSweeps(4);
            Assert.Equal(4, globals.getCurrentSweep());
        }

        [Fact]
        public void endReached_when_the_count_reaches_the_total_above_one_or_after_the_override()
        {
            globals.dataStore.sortedValues = null;
            globals.dataStore.lsweep = 0;
            globals.dataStore.lstep = 0;
            Assert.False(globals.endReached());

            globals.dataStore.lsweep = 3;
            globals.dataStore.lstep = 2;
            RecordSweeps(5);
            // lsweep 3 times lstep 2 gives a total of 6: five sweeps fall short and six reach it.
            Assert.False(globals.endReached());
            RecordSweeps(6);
            Assert.True(globals.endReached());

            globals.dataStore.lsweep = 1;
            globals.dataStore.lstep = 1;
            RecordSweeps(1);
            // A total of 1 is not above one, so a single recorded sweep does not end the run.
            Assert.False(globals.endReached());

            // Kept as the final check: once set, endReached is true even though the counts alone
            // give false.
            globals.set_endReachedOverride();
            Assert.True(globals.endReached());
        }
    }
}
