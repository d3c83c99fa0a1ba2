using System;


namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IAppInfoBase
    {
        T GetApplicationAttribute<T>() where T : Attribute;
        DateTime GetApplicationBuildDate();
        String GetCopyright();
        String GetUpdateUrl();
        Version GetVersion();
        String GetName();
    }
}
