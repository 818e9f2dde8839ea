/*
 * Checks the DateRange arithmetic of the trend view: building a range from an end time and a span,
 * panning, padding and clamping into a day.
 */
using System;
using Trainer.Pcs7Trends.ViewModel;

namespace Trainer.Apps.Tests
{
    public class TrendTests
    {
        private static readonly DateTime Noon = new DateTime(2026, 12, 18, 12, 0, 0);

        [Fact]
        public void ARangeEndsAtItsTime_PansAndPadsBothEnds_AndIsClampedInsideTheDay()
        {
            // Given a time and a span, the range ends at that time: a 5-minute span gives Minimum
            // Noon−5 min and Center Noon−150 s.
            var window = new DateRange(Noon, TimeSpan.FromMinutes(5));
            Assert.Equal(Noon.AddMinutes(-5), window.Minimum);
            Assert.Equal(Noon.AddSeconds(-150), window.Center);

            // With the fraction 0.5 the time sits mid-range, so a 10-minute range reaches Noon+5
            // min.
            var centred = new DateRange(Noon, TimeSpan.FromMinutes(10), 0.5);
            Assert.Equal(Noon.AddMinutes(5), centred.Maximum);

            // Panning by a quarter of 5 minutes moves both ends by 75 s and keeps the length.
            var moved = window.Pan(0.25 * window.Range);
            Assert.Equal(window.Range, moved.Range);
            Assert.Equal(window.Maximum.AddSeconds(75), moved.Maximum);
            // Padding by −1% of 300 s is −3 s, which pulls the end in to Noon−3 s.
            Assert.Equal(Noon.AddSeconds(-3), window.AddPadding(-0.01 * window.Range).Maximum);

            var day = new DateRange(Noon.AddDays(-1), Noon);
            // Clamp shifts a range that overruns either end of the day back inside it and keeps
            // its length. A range longer than the day becomes the day itself.
            Assert.Equal(new DateRange(Noon.AddMinutes(-10), Noon), day.Clamp(new DateRange(Noon.AddMinutes(-5), Noon.AddMinutes(5))));
            Assert.Equal(new DateRange(Noon.AddDays(-1), Noon.AddDays(-1).AddMinutes(10)), day.Clamp(new DateRange(Noon.AddDays(-2), Noon.AddDays(-2).AddMinutes(10))));
            Assert.Equal(day, day.Clamp(new DateRange(Noon.AddDays(-3), Noon)));
        }
    }
}
