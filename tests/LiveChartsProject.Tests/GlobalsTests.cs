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
            Assert.Equal(expected, globals.time_h_m(minutes));
        }

        [Theory]
        [InlineData(125, "2m 5s")]
        [InlineData(3725, "62m 5s")]
        [InlineData(90000, "1500m 0s")]
        public void time_m_s_folds_hours_and_days_into_minutes(double seconds, string expected)
        {
            Assert.Equal(expected, globals.time_m_s(seconds));
        }
    }

    /// <summary>globals is static and its end override is one-way, so every test that touches its
    /// run state lives in this one collection and runs in order inside one test.</summary>
    [Collection("globals run state")]
    public class GlobalsRunStateTests
    {
        [Fact]
        public void getTotalSweeps_is_sweeps_per_step_times_steps()
        {
            globals.dataStore.lsweep = 10;
            globals.dataStore.lstep = 5;
            Assert.Equal(50, globals.getTotalSweeps());
        }

        [Fact]
        public void dynamicVariables_scales_resfac_and_raises_the_change_before_storing()
        {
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
                globals.resfacChange_event -= handler;
            }
            Assert.Equal(0.1f, seenInHandler, 4);
            Assert.Equal(25f, globals.dataStore.resfac, 4);
        }

        [Fact]
        public void endReached_needs_the_data_or_the_override()
        {
            globals.dataStore.sortedValues = null;
            Assert.False(globals.endReached());

            globals.set_endReachedOverride();
            Assert.True(globals.endReached());
        }
    }
}
