/*
 * Receipt JSON shape; PurchaseData reads its Store to choose a parser.
 */
using Pathfinding.Serialization.JsonFx;
using UnityEngine.Purchasing;

public class Receipt
{
    public string Store { get; set; }
    public string TransactionID { get; set; }
    public string Payload { get; set; }
}
