// Stand-in for the host's recorded work days (DzienPracy) and their work zones (StrefaPracy).
using System;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend {

    public class DzienPracy : Row {

        public DzienPracy(Pracownik pracownik, Date data) {
            Pracownik = pracownik;
            Data = data;
        }

        public Pracownik Pracownik { get; }
        public Date Data { get; }

        /// <summary>The day's zones, by start hour.</summary>
        public SubTable<StrefaPracy> Strefy => KalendModule.GetInstance(this).StrefyPracy.WgDzienPracy[this];

        /// <summary>Replaces the day's zones with the planned day's zones.</summary>
        public void Copy(DzienPlanu plan) {
            if (Session == null)
                throw new InvalidOperationException("The work day must be added to DniPracy before copying a plan into it.");
            foreach (var strefa in Strefy)
                strefa.Delete();
            var strefy = KalendModule.GetInstance(this).StrefyPracy;
            foreach (var planowana in plan.Strefy) {
                var strefa = new StrefaPracy(this);
                strefy.AddRow(strefa);
                strefa.Praca.OdGodziny = planowana.OdGodziny;
                strefa.Praca.Czas = planowana.Czas;
            }
        }

        /// <summary>Deletes the day with the zones it still has.</summary>
        public override void Delete() {
            if (Session != null)
                foreach (var strefa in Strefy)
                    strefa.Delete();
            base.Delete();
        }

        public override string ToString() => Pracownik + " " + Data;
    }

    /// <summary>A stretch of work time in a work day.</summary>
    public class StrefaPracy : Row {

        public StrefaPracy(DzienPracy dzien) {
            DzienPracy = dzien;
            Praca = new Przedzial(this);
        }

        public DzienPracy DzienPracy { get; }
        public Pracownik Pracownik => DzienPracy?.Pracownik;

        /// <summary>The zone's time range.</summary>
        public Przedzial Praca { get; }

        public Time OdGodziny => Praca.OdGodziny;
        public Time Czas => Praca.Czas;

        public DefinicjaStrefy Definicja { get; set; }

        public override string ToString() => Praca.OdGodziny + "-" + Praca.DoGodziny;

        /// <summary>A start and a length; the end follows from them.</summary>
        public sealed class Przedzial {

            private readonly Row row;
            private Time odGodziny, czas;

            internal Przedzial(Row row) { this.row = row; }

            /// <summary>Moves the range, keeping its length; an open transaction taken back restores it.</summary>
            public Time OdGodziny {
                get => odGodziny;
                set { var old = odGodziny; row.Changed(() => odGodziny = old); odGodziny = value; }
            }

            /// <summary>The length; changing it moves the end; an open transaction taken back restores it.</summary>
            public Time Czas {
                get => czas;
                set { var old = czas; row.Changed(() => czas = old); czas = value; }
            }

            /// <summary>The end; setting it changes the length.</summary>
            public Time DoGodziny {
                get => OdGodziny + Czas;
                set => Czas = value - OdGodziny;
            }
        }
    }

    /// <summary>The kind of work a zone holds.</summary>
    public class DefinicjaStrefy : Row {
        public string Nazwa { get; set; }
        public override string ToString() => Nazwa;
    }
}
