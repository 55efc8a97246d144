// Stand-in for the host's operator: the account a user logs in with.
namespace Soneta.Business.App {

    public class Operator : Row {
        public string Name { get; set; }
        public override string ToString() => Name;
    }
}
