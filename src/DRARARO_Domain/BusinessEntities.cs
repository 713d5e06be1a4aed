/*
 * Plain data holders with no behaviour: the sending and receiving sides of an order's acceptance,
 * a fund-out request, an order id for inventory and a boreholl id for order results.
 */
namespace DRARARO_Domain.BusinessEntities;

public class AcceptanceInfo
{
    public int OrdId { get; set; }

    public string SendingOrganization { get; set; }

    public string SendingUser { get; set; }

    public string ReceivingOrganization { get; set; }

    public string ReceivingUser { get; set; }

    public DateTime AcceptanceDate { get; set; }
}

public class FundOutInfo
{
    public int Id { get; set; }

    /// <summary>
    /// Concatenated directly after a number sign in map window titles, so it carries the number and
    /// date as one text.
    /// </summary>
    public string ReqNumberWithDate { get; set; }
}

public class InventoryInfo
{
    public int OrdId { get; set; }
}

public class BorehollOrderResultInfo
{
    public int BorehollId { get; set; }
}
