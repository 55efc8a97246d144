using Soneta.Business;
using Soneta.Workflow;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender;

/// <summary>
/// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w kolumnę informacji
/// o przyporządkowaniu danego workflowa do wniosku.
/// </summary>
public class WorkflowPrzeniesienieNadgExtender
{
    /// <summary>
    /// Pole compound przechowujące sesję danych.
    /// </summary>
    [Context]
    public Context Context { get; set; }
     
    /// <summary>
    /// Pole compound przechowujące informacje o workflowie.
    /// </summary>
    [Context]
    public WFWorkflow Workflow { get; set; }
         
    /// <summary>
    /// Właściwość przechowująca informacje o zależnym przeniesieniu nadgodzin.
    /// </summary>
    public PrzeniesienieNadg PrzeniesienieNadg => TimeTrackingModule
        .GetInstance(Context).PrzeniesNadg.WgWFWorkflow[Workflow];
}
