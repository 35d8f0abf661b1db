namespace Telbezo.Palplus.Integration.Driver.DataExchange
{
    /// <summary>
    /// Data a server driver hands to a client driver.
    /// </summary>
    public class ExchangeDataPackage
    {
    }
}
