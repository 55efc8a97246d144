/*
 * Finds the row that a workflow created by asking each request table's WgWFWorkflow key in turn
 * and returning the first hit. Every module table that declares WgWFWorkflow is in the list. A
 * table that gains such a key has to be added here, or its rows will never be found.
 */
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Workflow;

namespace dorbenor.timetracking.Model
{
    public static class WFWorkflowExtensions
    {
        /// <summary>
        /// The request row the workflow created, whatever its table (a declaration before the
        /// feeding period it may add); null for no workflow or one that created none.
        /// </summary>
        public static IRow WgWFWorkflow(this WFWorkflow workflow)
        {
            // A null workflow returns null before any table or session is reached.
            if (workflow == null)
                return null;
            // The module is taken from the workflow's own session, so the lookups see that
            // session's rows.
            var m = TimeTrackingModule.GetInstance(workflow);
            // The lookups are wrapped in Func so that none runs until it is asked for. Array order
            // decides which row wins if a workflow appears in more than one table.
            var tabele = new Func<IRow>[]
            {
                () => m.StartHours.WgWFWorkflow[workflow],
                () => m.StartHouTakeOver.WgWFWorkflow[workflow],
                () => m.RejNieob.WgWFWorkflow[workflow],
                () => m.RejNadgodzin.WgWFWorkflow[workflow],
                () => m.OdbNadgodzin.WgWFWorkflow[workflow],
                () => m.OdbNadgodzinKier.WgWFWorkflow[workflow],
                () => m.OdpWejPrywatne.WgWFWorkflow[workflow],
                () => m.WyjPrywatne.WgWFWorkflow[workflow],
                () => m.PraZdalna.WgWFWorkflow[workflow],
                () => m.PodrSluzbowe.WgWFWorkflow[workflow],
                () => m.WolnePodrSluzb.WgWFWorkflow[workflow],
                () => m.PrzeniesNadg.WgWFWorkflow[workflow],
                () => m.PubGrafiku.WgWFWorkflow[workflow],
                () => m.ZmodGrafiku.WgWFWorkflow[workflow],
                () => m.WorkTimeInterns.WgWFWorkflow[workflow],
                () => m.DzienWolnySwKier.WgWFWorkflow[workflow],
                () => m.DzienWolnySwSob.WgWFWorkflow[workflow],
                () => m.DeklKarmienia.WgWFWorkflow[workflow],
                () => m.OkresyKarmienia.WgWFWorkflow[workflow],
                () => m.NoweEtaty.WgWFWorkflow[workflow],
                () => m.NoweWakaty.WgWFWorkflow[workflow],
                () => m.ZmianaWakatow.WgWFWorkflow[workflow],
                () => m.ZmianyEtatUmowa.WgWFWorkflow[workflow],
                () => m.Obiegowki.WgWFWorkflow[workflow],
                () => m.ZatrudnieniaZewn.WgWFWorkflow[workflow],
                () => m.ZatrudnieniaWewn.WgWFWorkflow[workflow],
                () => m.ZmianyZatrudnien.WgWFWorkflow[workflow],
            };
            // Select is lazy, so FirstOrDefault stops at the first non-null row and never queries
            // the tables after it. With no hit, all 27 lookups run. Only WgWFWorkflow is searched,
            // so a workflow that is linked only as AnulowanieWFWorkflow or ZmianaWFWorkflow gives
            // null.
            return tabele.Select(wg => wg()).FirstOrDefault(w => w != null);
        }
    }
}
