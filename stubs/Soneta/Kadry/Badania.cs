// Stand-in for the host's medical exams and safety trainings of employees, and their definitions.
using Soneta.Business;
using Soneta.Types;

namespace Soneta.Kadry {

    public class BadanieLekarskie : Row {
        public Pracownik Pracownik { get; set; }
        public DefinicjaBadaniaLekarskiego Definicja { get; set; }
        /// <summary>The date the exam is due.</summary>
        public Date Termin { get; set; }
    }

    public class DefinicjaBadaniaLekarskiego : Row {
        public string Nazwa { get; set; }
        /// <summary>A blocked definition is no longer offered.</summary>
        public bool Blokada { get; set; }
        public override string ToString() => Nazwa;
    }

    public class SzkolenieBHP : Row {
        public Pracownik Pracownik { get; set; }
        public DefinicjaSzkoleniaBHP Definicja { get; set; }
        /// <summary>The date the training is due.</summary>
        public Date Termin { get; set; }
    }

    public class DefinicjaSzkoleniaBHP : Row {
        public string Nazwa { get; set; }
        /// <summary>A blocked definition is no longer offered.</summary>
        public bool Blokada { get; set; }
        public override string ToString() => Nazwa;
    }
}
