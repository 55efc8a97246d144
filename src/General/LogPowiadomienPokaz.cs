/*
 * Filter choices for the notification log: every entry, or only entries marked with a problem.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using Soneta.KadryPlace;
using dorbenor.timetracking.Model;
using dorbenor.timetracking.Enums;


namespace dorbenor.timetracking.General
{
	public enum LogPowiadomienPokaz
	{
		[Caption("Wszystkie")]
		Wszystkie,
		[Caption("Tylko z problemem")]
		TylkoZProblemem
	}
}
