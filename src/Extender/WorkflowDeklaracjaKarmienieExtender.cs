using Soneta.Business;
using Soneta.Workflow;
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.Extender;

/// <summary>
        /// Klasa odpowiedzialna za tworzenie rozszerzenia wyposażonego w kolumnę informacji
        /// o przyporządkowaniu danego workflowa do deklaracji karmienia.
        /// </summary>
public class WorkflowDeklaracjaKarmienieExtender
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
    /// Właściwość przechowująca informacje o zależnej deklaracji karmienia.
    /// </summary>
    public DeklaracjaKarmienie DeklaracjaKarmienie
    {
        get
        {
            // A workflow is linked either directly to a declaration or to a feeding period; the
            // direct link is tried first.
            var deklaracja = TimeTrackingModule.GetInstance(Context).DeklKarmienia
                .WgWFWorkflow[Workflow];
            
            if (deklaracja is null)
            {
                // When there is no direct link, the declaration is reached through the feeding
                // period started by this workflow.
                var okres = TimeTrackingModule.GetInstance(Context).OkresyKarmienia
                    .WgWFWorkflow[Workflow];

                // A workflow tied to neither record gives null, so the column stays empty.
                if (okres is null)
                    return null;
                
                deklaracja = okres.DeklaracjaKarmienie;
            }
            
            return deklaracja;
        }
    }
}
