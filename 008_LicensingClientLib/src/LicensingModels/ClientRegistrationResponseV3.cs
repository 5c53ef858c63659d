namespace LicensingModels
{
    public class ClientRegistrationResponseV3
    {
    }
}
