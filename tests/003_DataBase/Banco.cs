using System;
using NorbeNex;

namespace Tests
{
    /// <summary>
    /// Points DataBase.strConnection at the databases that 003_DataBase/start-db.sh serves, the way the programs do at
    /// start (License.newLicense.SetNewLicense): from the DataBase section of %PUBLIC%\EvviZa\DMConfig.xml.
    /// </summary>
    static class Banco
    {
        public static void Conectar()
        {
            DMConfig dmConfig = new DMConfig(Environment.GetEnvironmentVariable("public"));
            DataBase.DataBase.strConnection = new string[] {"Database=" + dmConfig.dmDataBase.RootDB, (dmConfig.dmDataBase.RootDBisAlias()?"; ":"\\imagem.fdb; "),
                "DataSource=" + dmConfig.dmDataBase.Server + ";Port=" + dmConfig.dmDataBase.Port + ";" + dmConfig.dmDataBase.ConnectionString, "", ""};
        }
    }
}
