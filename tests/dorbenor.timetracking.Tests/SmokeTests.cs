using dorbenor.timetracking.Enums;
using dorbenor.timetracking.General;
using dorbenor.timetracking.Model;
using Soneta.Types;
using Xunit;

namespace dorbenor.timetracking.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void StartHourOfficeListShowsTheMonthsRowsOfTheChosenEmployee()
        {
            var org = new Org();
            var maj = Org.Day(6);
            org.Add(org.TT.StartHours, new StartHour { Pracownik = org.A, OkresDzien = maj, WFWorkflow = org.Workflow(), StatusWniosku = StatusWniosku.Nowy });
            org.Add(org.TT.StartHours, new StartHour { Pracownik = org.A, OkresDzien = maj.AddMonths(-1), WFWorkflow = org.Workflow() });
            org.Add(org.TT.StartHours, new StartHour { Pracownik = org.B, OkresDzien = maj, WFWorkflow = org.Workflow() });
            var ctx = org.Context();
            var list = new StartHourViewInfo();

            Assert.Equal(new[] { "A " + maj, "B " + maj }, Org.Rows(list.Open(ctx), "OkresDzien"));
            ctx.Get(out StartHourViewInfo.WParams pars);
            pars.Pracownik = org.A;
            Assert.Equal(new[] { "A " + maj }, Org.Rows(list.Open(ctx), "OkresDzien"));
        }
    }
}
