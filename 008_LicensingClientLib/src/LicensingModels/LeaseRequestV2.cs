namespace LicensingModels
{
    public class LeaseRequestV2
    {
    }
}
