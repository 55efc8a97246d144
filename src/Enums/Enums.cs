namespace dorbenor.timetracking.Enums
{
    /// <summary>
    /// Status of a request, set by its workflow. Names are kept as the workflows use them.
    /// </summary>
    public enum StatusWniosku
    {
        Nowy,
        NowyWniosek,
        Wniosek,
        WOprocowaniu,
        Oczekujacy,
        Oczekuje,
        Rozpatrzenie,
        Aktywny,
        Zaplanowany,
        Zaakceptowany,
        Zatwierdzony,
        Niezatwierdzony,
        Nieakceptowany,
        Odrzucony,
        Zrealizowany,
        Zakończony,
        Odebrany,
        Odpracowany,
        Przepracowany,
        Nieobecny,
        Wycofany,
        WycofanyAutomatem,
        WycofanyPrzezDecydenta,
        Usunięty,
        DoAnulowania,
        Anulowanie,
        Anulowany,
        Anulowana,
        NieAnulowany,
        AnulowanePrzezPracownika,
        AnulowanieOczekujeNaAkceptacje,
        AnulowanieZatwierdzony,
        AnulowanieAnulowana,
        AnulowanieWniosekPracownik,
        AnulowanieWniosekKierownik,
        AnulowanieWniosekKadry,
        AnulowanieWniosekAdministrator,
        NiezatwierdzonyAnulowanie,
        NiezatwierdzonyOdbiorNadgodzin,
        PowrotOczekujeNaAkceptacje,
        PowrotZatwierdzony,
        RejestracjaWniosekAdministrator,
        ZmianaWniosekPracownik
    }

    /// <summary>Which approval structure a StrukturaWniosek row belongs to.</summary>
    public enum TypStruktury
    {
        Role,
        Urlop
    }

    /// <summary>Classic org structure of the host or the add-on's own approval structure.</summary>
    public enum RodzajStruktury
    {
        Klasyczna,
        Nowa
    }

    public enum TypZamiany
    {
        PrzeniosNadgodzinyNaDlugie,
        StrefaPracyOpoznienie
    }

    public enum TypPodrozySluzbowej
    {
        Brak,
        Krajowa,
        Zagraniczna
    }

    public enum CzyPowiadomienie
    {
        Nie,
        Tak
    }
}
