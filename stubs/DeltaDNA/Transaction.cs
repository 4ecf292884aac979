// Stands in for the deltaDNA SDK's DeltaDNA.Transaction (the SDK is not here): the "transaction" event, with what was
// received and what was spent.
namespace DeltaDNA
{
    public class Transaction : GameEvent
    {
        public Transaction(string name, string type, Product productsReceived, Product productsSpent)
            : base("transaction")
        {
            AddParam("transactionName", name);
            AddParam("transactionType", type);
            AddParam("productsReceived", productsReceived.AsDictionary());
            AddParam("productsSpent", productsSpent.AsDictionary());
        }
    }
}
