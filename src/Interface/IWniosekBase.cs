using Soneta.Kadry;

namespace dorbenor.timetracking.Interface
{
    /// <summary>Any request created by a workflow: its type's name in Polish and in English.</summary>
    public interface IWniosekBase
    {
        string Nazwa();
        string NazwaEn();
    }

    /// <summary>A request that concerns one employee.</summary>
    public interface IWniosekPracownik
    {
        Pracownik Pracownik { get; }
    }

    /// <summary>An HR request, shown by the person who filed it.</summary>
    public interface IWniosekHr
    {
        Pracownik Wnioskujacy { get; }
    }
}
