/*
 * Generic base for request wrappers. The constructor stores the request of type T and gives each
 * instance its own newly created KonfiguracjaUI.
 */
using dorbenor.timetracking.Model;

namespace dorbenor.timetracking.ExtensionsUI
{
    public abstract class GenercExt<T> where T : IWniosek
    {
        public KonfiguracjaUI Konfiguracja { get; set; }
        public T Wniosek { get; set; }
        public GenercExt(T wniosek)
        {
            Wniosek = wniosek;
            Konfiguracja = new KonfiguracjaUI();
        }

        public string GetTrescPL(string nazwa)
        {
            return "";
        }
    }
}
