namespace LicensingModels
{
    public class ClientRegistrationResponseV2
    {
    }
}
