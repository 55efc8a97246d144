// Stand-in for the host's Soneta.Types.Bool; only its Item type is named by the add-on.
namespace Soneta.Types {

    public static class Bool {

        public sealed class Item {
        }
    }
}
