namespace LicensingModels
{
    public class LeaseResponseV3
    {
    }
}
