namespace LicensingModels
{
    public class ClientRegistrationV2
    {
    }
}
