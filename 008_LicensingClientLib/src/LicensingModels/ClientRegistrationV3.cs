namespace LicensingModels
{
    public class ClientRegistrationV3
    {
    }
}
