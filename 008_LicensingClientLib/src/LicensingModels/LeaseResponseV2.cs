namespace LicensingModels
{
    public class LeaseResponseV2
    {
    }
}
