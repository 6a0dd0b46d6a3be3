using System;
using System.Management;  
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Xml;


namespace BriveVel
{
    public class License
    {
        public const int DEMO = 1;              // mode demo
        public const int EXPIRED = 2;            // mode expiré
        public const int BROKEN = 3;             // Date antérieure !! 
        public const int TOINSTALL = 5;         // à installer
        public const int VALIDATED = 4;           // licence validée

        public const int BADCODE = 5;              // Mauvai code
        public const int BADNETWORK = 6;              // Erreur réseau
        public const int DENIED = 7;              // Acces refusé

        public const int UNEXPECTED_ERROR = 8;        // Erreur inconnue

        public const int UPDATE_TO_UPDATE = 10;        // Need update
        public const int UPDATE_UPDATED = 11;        // Up to date
        public const int UPDATE_ERROR = 12;        // Error

        private const int KEYCODE = 213;                        // code référence
        public const string KEYCRYPT = "AD213HL";
        private string name;
        private string url;
        private string salt = "MA";

        private int nbDaysDemo = 7;            // nb de jours de démo
        private int nbDaysAllowed;              // ce qui reste
        private int nbDaysBeforeReinstall = 120;     // 4 mois


        public License()
        {
            throw new System.Exception();
        }

        // constructeur
        public License(string name)
        {
            this.name = name;
        }

        public License(string name, string  url)
        {
            this.name = name;
            this.url = url;
        }


        public License(string name, string url, string salt)
        {
            this.name = name;
            this.url = url;
            this.salt = salt;
        }

        public bool prepare()
        {
            return prepare(false);
        }
        // positionne le sal
        public void setSalt(string salt)
        {
            this.salt = salt;
        }


        // positionne le nb de jours démo
        public void setNbDaysDemo(int nbDaysDemo)
        {
            this.nbDaysDemo = nbDaysDemo;
        }

        // positionne url
        public void setUrl(string url)
        {
            this.url = url;
        }

        // positionne le nb de jours Avant reinstall
        //  c'est une sécurité pour empecher de reinstaller
        //  le test ne fonctionne que si nbDaysBeforeReinstall jours
        //  Avant la premiere utilisation (et donc le premier
        //  enregistrement la la base de donnee !

        public void setNbDaysBeforeReinstall(int nbDaysBeforeReinstall)
        {
            this.nbDaysBeforeReinstall = nbDaysBeforeReinstall;
        }

        // modifie la base de registre pour forcer un status
        //   nb de jours 
        public bool prepare(int status, int nday)
        {

            try
            {
                RegistryKey checkk = Registry.CurrentUser.CreateSubKey("Software\\" + this.name);
                DateTime now1 = DateTime.Now;
                now1 = now1.AddDays(nday);

                checkk.SetValue("status", status.ToString());
                checkk.SetValue("dtatus", now1.ToBinary().ToString());
                return true;
            }
            catch (Exception e)
            {
                Debug.WriteLine("Error prepare: " + e.Message);
            }
            return false;
        }


       
        // Prepare la clé de registre 
        public bool prepare(bool force)
        {
            DateTime now = DateTime.Now;
            RegistryKey checkd = Registry.CurrentUser.OpenSubKey("Software\\" + this.name);
            if (checkd == null)    // regedit pas encore initialisé.
            {
                
                try
                {
                    checkd = Registry.CurrentUser.CreateSubKey("Software\\" + this.name);
                    checkd.SetValue("status", Convert.ToString(DEMO));
                    checkd.SetValue("dtatus", now.ToBinary().ToString());
                    return true;
                }
                catch (Exception e)
                {
                    Debug.WriteLine("ERROR : "+ e.Message);
                }
            }
            else
            {
                try {
                    if (force)
                    {
                        checkd = Registry.CurrentUser.CreateSubKey("Software\\" + this.name);
                        checkd.SetValue("status", Convert.ToString(DEMO));
                        checkd.SetValue("dtatus", now.ToBinary().ToString());
                        return true;
                    }

                    else
                    {
                        String dtatus = (String)checkd.GetValue("dtatus");
                        if (dtatus != null)
                        {
                            // check date retire dans os
                            // Verifie si la date d'installation date de plus de nbDaysBeforeReinstall
                            // jours

                            // on : date du jour
                            DateTime n = DateTime.Now;
                            // d: date d'installation
                            long d1 = Convert.ToInt64(dtatus);
                            DateTime d = DateTime.FromBinary(d1);
                            if (d.AddDays(nbDaysBeforeReinstall).CompareTo(n) < 0)
                            {
                                // ouf .. depuis plus de nbDaysBeforeReinstall
                                // voyons si on est demo ou plus
                                String status1 = (String)checkd.GetValue("status");

                                if (status1 != null)
                                {
                                    int s = Convert.ToInt32(status1);
                                    switch (s)
                                    {
                                        // pour le reste on s'en bat l'&.
                                        case KEYCODE:          // licence OK ne rien faire
                                            break;

                                        default:            // quelque soit l'etat on reinstall a demo
                                            checkd = Registry.CurrentUser.CreateSubKey("Software\\" + this.name);
                                            checkd.SetValue("status", Convert.ToString(DEMO));
                                            checkd.SetValue("dtatus", now.ToBinary().ToString());
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine("EXecption "+ e.Message);
                }
            }
            return false;
        }


        /// <summary>
        ///  Retourne le serial number, du bios et de l'OS 
        /// </summary>
        /// <returns> les serial string[0] is productId et string[1] is biosID</returns>
        private static string[] getProductIDbiosID()
        {
            String biosId = "";
            String productID = "";
            try
            {
                // need to add references to System.Management to your project 
                ManagementScope scope = new ManagementScope("\\\\.\\ROOT\\cimv2");
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_BIOS");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                ManagementObjectCollection queryCollection = searcher.Get();

                foreach (ManagementObject m in queryCollection)
                {
                    biosId = (String)m["SerialNumber"];
                    Debug.WriteLine("biosID =>"+biosId);
                }

                 query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                 searcher = new ManagementObjectSearcher(scope, query);
                 queryCollection = searcher.Get();

                foreach (ManagementObject m in queryCollection)
                {
                    productID = (String)m["SerialNumber"];
                    Debug.WriteLine("productID" + productID);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("WARNING: "+ e.Message);
            }

            if (productID == null )
            {
                productID = "";
            }

            if (biosId == null)
            {
                biosId = "";
            }
            String[] res = {productID, biosId} ;

            return ( res );       
        }

        // retrieve la version de e l'OS
        private static string getMajorMinor()
        {
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            return ( vs.Major + "." + vs.Minor+ "." + vs.Revision  );
        }


        /// <summary>
        /// Retourne le nombre de jours restant avant expiration
        /// </summary>
        /// <returns></returns>
        public int getnbDaysAllowed()
        {
            // lit le status, sa met a jour nbDaysAllowed
            // mais ne retourne rien !
            status();
            return (nbDaysAllowed);
        }

        /// <returns> statut de la licence </returns>

        public int status()
        {
            RegistryKey checkd = Registry.CurrentUser.OpenSubKey("Software\\" + this.name);

            if (checkd != null)
            {
                try
                {
                    // Excziste pas d'abord
                    String dtatus = (String)checkd.GetValue("dtatus");
                    if (dtatus != null)
                    {
                        DateTime now = DateTime.Now;

                        long d1 = Convert.ToInt64(dtatus);
                        DateTime olddtatus = DateTime.FromBinary(d1);

                        Debug.WriteLine("dtatus = "+ olddtatus.ToLocalTime());
                        Debug.WriteLine("now    = "+ now.ToLocalTime());
                        // si on est < signale erreur
                        if (olddtatus.CompareTo(now) > 0)
                        {
                            Debug.WriteLine("License BROKEN 1");
                            return BROKEN;
                        }

                        String status1 = (String)checkd.GetValue("status");
                        if (status1 != null)
                        {
                            Debug.WriteLine("status =" + status1);
                            int s = Convert.ToInt32(status1);

                            // on teste purement et simplement le keycode
                            // code compare au nom
                            if (s == KEYCODE)
                            {
                                Debug.WriteLine("License VALIDATED");
                                return VALIDATED;
                            }
                            int dt = olddtatus.DayOfYear;
                            int dn = now.DayOfYear;
                            int delta = (now.Year - olddtatus.Year ) * 365;
                            dn = dn + delta;
                            nbDaysAllowed = nbDaysDemo + dt - dn;
                            Debug.WriteLine("nbDaysAllowed=" + nbDaysAllowed + " nbDaysDemo=" + nbDaysDemo + " dt=" + dt + " dn=" + dn);
                            if (nbDaysAllowed <= 0)
                            {
                                Debug.WriteLine("License EXPIRED" + nbDaysAllowed + ">" + nbDaysDemo);
                                return EXPIRED;
                            }
                            Debug.WriteLine("License DEMO" + nbDaysAllowed + ">" + nbDaysDemo);
                            return DEMO;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine("EXCEPTION BROKEN" + e.Message);
                    return (BADCODE);
                }
            }
            Debug.WriteLine("License BROKEN 2");
            return (BADCODE);
        }


        private bool setValidated()
        {
            return (setstatus(KEYCODE));
        }


        /// <summary>
        /// décode un string reçu
        /// (le + devient un espace)
        /// <param name="text">text a décoder</param>
        /// <returns></returns>
        /// 

        public static string UrlDecode(string text)
        {
            // replace '+' by spaces
            text = text.Replace("+", " ");
            return Uri.UnescapeDataString(text);
        }

        /// <summary>
        /// encode un string juste avant de l'envoyer
        /// on décode the infos côté serveur (le + deviendra un esapce)
        /// <param name="text">text a encoder</param>
        /// <returns></returns>
        public static string UrlEncode(string text)
        {
            // Escape but includes spaces
            return Uri.EscapeDataString(text);
        }

        public int tryLicense(string license, string salt)
        {
            setSalt(salt);
            return (tryLicense(license));
        }

        public string genCode()
        {
            DateTime now = DateTime.Now;
            String bin = now.ToBinary().ToString().Replace("-", "");
            String head = bin.Substring(bin.Length - 3, 3);
            String tail = bin.Substring(bin.Length - 10, 10);
            String code = head + tail + salt + head;
            return (Encryption.EncryptString(code, KEYCRYPT));
        }

        /// <summary>
        ///  Retourne VALIDATED si'il est Ok + force la date a demo permanente
        ///  Retourne BROKEN si bad cryptage
        /// </summary>
        /// <param name="license"> Licence text code </param>
        /// <returns></returns>
        public int tryLicense(string license)
        {
            if ( url == null )
            {
                throw( new System.Exception() );
            }
            try
            {
                license = license.Replace(" ", "");
                String lic1 = Encryption.DecryptString(license, KEYCRYPT);

                if (lic1.Length > 15 && (lic1.Substring(13, 2).CompareTo(salt) == 0))
                {
                // Verifie que le Sel est OK (oops c'est la derniere verif ça peut raler si invalide donc on l'avance un peu)

                    Debug.WriteLine("\nLicense decoded");
                    String[] ids_bios = getProductIDbiosID();
                    String fullurl = url + "&code="+ UrlEncode(license) + "&productID=" + UrlEncode(ids_bios[0])+"&version="+ UrlEncode(getMajorMinor())+ "&bios=" + UrlEncode(ids_bios[1]);
                    Debug.WriteLine("Check site:" + url);
                    int l = License.LicenseSite(fullurl);
                    if ( l == License.VALIDATED)
                    {
                        Debug.WriteLine("VALIDATED");
                        // prepare ahte status.
                        this.prepare(true);
                        setValidated();
                    }

                    Debug.WriteLine("CODE=" + l);
                    return ( l );
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("BAD CODE" + e.Message);
                return (BADCODE); // else (raler)
            }

            Debug.WriteLine(" UNEXPECTED_ERROR");
            return (UNEXPECTED_ERROR); // else (raler)
        }

        /// <summary>
        ///  Interroge le site de licence
        ///  Retourne VALIDATED si accepté, DENIED si refusé, BADNETWORK sinon
        /// </summary>
        /// <param name="URLString"> url complète </param>
        /// <returns></returns>
        /// 

        private static int LicenseSite(string URLString)
        {
            try
            {
                XmlTextReader textReader = new XmlTextReader(URLString);
                textReader.DtdProcessing = DtdProcessing.Prohibit;
                textReader.XmlResolver = null;
                // Read until end of file
                while (textReader.Read())
                {
                    XmlNodeType nType = textReader.NodeType;
                    // if node type is an element
                    if (nType == XmlNodeType.Element)
                    {
                            // <item> : return 
                            if (textReader.Name.CompareTo("item") == 0)
                            {
                                String ret = textReader.ReadInnerXml();
                                Debug.WriteLine("Site return => " + ret);
                                if (System.Text.RegularExpressions.Regex.IsMatch(ret, "deny", RegexOptions.IgnoreCase))
                                {
                                    Debug.WriteLine("License DENIED");
                                    return (License.DENIED);
                                }

                                Debug.WriteLine("License ACCEPTED (VALIDATED)");
                                return (License.VALIDATED);
                            }
                    }
                    // If node type is an attribute
                    else if (nType == XmlNodeType.Attribute)
                    {
                    }
                    // If node type is a text
                    else if (nType == XmlNodeType.Text)
                    {
                    }
                    // If the node type is an end element
                    else if (nType == XmlNodeType.EndElement)
                    {
                    }
                }
                Debug.WriteLine("License BADNETWORK");
            }
            catch ( Exception e)
            {
                Debug.WriteLine("License BADNETWORK exception" + e.Message);
            }
            return (License.BADNETWORK);
        }


        //////////////////////////////////////////////
        //
        // Licence suite de tests
        //
        /////////////////////////////////////////////

        public void testsuite()
        {
            int nbErrors = 0;
            // efface les clés de registry
            RegistryKey reg1 = Registry.CurrentUser.OpenSubKey("Software\\" + this.name);
            if (reg1 != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\" + this.name);
            }

            // prepare la licence Force déjà a DEMO)
            bool ok1 = this.prepare(true);
            if ( !ok1 )
            {
                Debug.WriteLine("License testsuite: Bad prepare 0(true) KO");
                nbErrors++;
            }

            // prepare la licence (check de la date installation reel) => version DEMO)
            ok1 = this.prepare(true);
            if (!ok1)
            {
                Debug.WriteLine("License testsuite: Bad prepare 1(true) KO");
                nbErrors++;
            }


            // prepare la licence (check de la date installation reel) => version DEMO)
            ok1 = this.prepare(false);
            if (ok1)
            {
                Debug.WriteLine("License testsuite: Bad prepare 2() KO");
                nbErrors++;
            }

            // prepare la licence (check de la date installation reel) => version DEMO)
            this.testsuite_setdstatus(-(nbDaysBeforeReinstall - 1));
            ok1 = this.prepare();
            if (ok1)
            {
                // pas possible d'installer
                Debug.WriteLine("License testsuite: Bad prepare 3() KO");
                nbErrors++;
            }


            // prepare la licence (check de la date installation reel) => version DEMO)
            // date antérieure d'un certain nb de jours => reinstall
            this.testsuite_setdstatus(-(nbDaysBeforeReinstall + 1));
            ok1 = this.prepare();
            if (!ok1)
            {
                Debug.WriteLine("License testsuite: Bad prepare 4() KO");
                nbErrors++;

            }


            int st = this.status();
            if (st != DEMO)
            {
                Debug.WriteLine("License testsuite: Bad status (1) KO");
                nbErrors++;
            }

            this.testsuite_setdstatus(-(nbDaysDemo - 1));
            st = this.status();
            if (st != DEMO)
            {
                Debug.WriteLine("License testsuite: Bad status (2) KO");
                nbErrors++;
            }

            this.testsuite_setdstatus(-(nbDaysDemo - 2));
            st = this.status();
            if (st != DEMO)
            {
                Debug.WriteLine("License testsuite: Bad status (2a) KO");
                nbErrors++;
            }
            this.testsuite_setdstatus(-(nbDaysDemo + 1));
            st = this.status();
            if (st != EXPIRED)
            {
                Debug.WriteLine("License testsuite: Bad status (3) KO");
                nbErrors++;
            }
            // passe la licence a expierd
            this.setstatus(EXPIRED);
            st = this.status();
            if (st != EXPIRED)
            {
                Debug.WriteLine("License testsuite: Bad status (3a) KO");
                nbErrors++;
            }
            // passe la licence a validée
            this.setstatus(KEYCODE);
            st = this.status();
            if (st != VALIDATED)
            {
                Debug.WriteLine("License testsuite: Bad status (4) KO");
                nbErrors++;
            }


            // Force la date a nbDaysDemo + 10 jours avant : mais licence a VALIDATED
            this.testsuite_setdstatus(-(nbDaysDemo + 10));
            st = this.status();
            if (st != VALIDATED)
            {
                Debug.WriteLine("License testsuite: Bad status (5) KO");
                nbErrors++;
            }


            // Force la date a demain => BROKEN
            this.testsuite_setdstatus(1);
            st = this.status();
            if (st != BROKEN)
            {
                Debug.WriteLine("License testsuite: Bad status (6) KO");
                nbErrors++;
            }

            // efface les clés de registry  => TOINSTALL
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + this.name);
            st = this.status();
            if (st != TOINSTALL)
            {
                Debug.WriteLine("License testsuite: Bad status (6) KO");
                nbErrors++;
            }

            if (nbErrors>0)
                Debug.WriteLine("Testsuite KO (" + nbErrors + " test failed)");
            else
                Debug.WriteLine("Testsuite Successful");
        }

        /// <summary>
        /// Force delta jours par rapport a aujourd'hui
        ///   nbdays = 1 => daains 1 jour
        /// </summary>
        /// <param name="day"></param>
        private void testsuite_setdstatus(int day)
        {
            DateTime now = DateTime.Now;
            RegistryKey checkk = Registry.CurrentUser.CreateSubKey("Software\\" + this.name);
            checkk.SetValue("dtatus", now.AddDays(day).ToBinary().ToString());
        }

        /// <summary>
        /// Force le status
        /// </summary>
        /// <param name="status"></param>
        private bool setstatus(int status)
        {
            try
            {
                RegistryKey checkk = Registry.CurrentUser.CreateSubKey("Software\\" + this.name);
                checkk.SetValue("status", Convert.ToString(status));
                return (true);
            }
            catch (Exception e)
            {
                Debug.WriteLine("ERROR " + e.Message);
             }
            return (false);
        }

        // check updates on site
        //
        public int checkUpdate(String url, String currentVersion)
        {
            
            try
            {
                Debug.WriteLine("URL start " + url);
                String[] ids_bios = getProductIDbiosID();
                String fullurl = url + "&oem=" + UrlEncode(ids_bios[0]) + "&osversion=" + UrlEncode(getMajorMinor()) + "&bios=" + UrlEncode(ids_bios[1]) + "&version=" + currentVersion;
                Debug.WriteLine("URL " + fullurl);
                // The reader opened the connection, so disposing it closes the response.
                using (XmlTextReader textReader = new XmlTextReader(fullurl))
                {
                    textReader.DtdProcessing = DtdProcessing.Prohibit;
                    textReader.XmlResolver = null;
                    // Read until end of file
                    while (textReader.Read())
                    {
                        XmlNodeType nType = textReader.NodeType;
                        // if node type is an element
                        if (nType == XmlNodeType.Element)
                        {
                            Debug.WriteLine("Read " + textReader.Name);
                            // <version> : return 
                            if (textReader.Name.CompareTo("version") == 0)
                            {
                                String ret = textReader.ReadInnerXml();

                                Debug.WriteLine("Site return => " + ret);
                                double site1 = Convert.ToDouble(ret.Replace(".", ""));
                                double current = Convert.ToDouble((currentVersion.Replace(".", "")));

                                if (current < site1)
                                    return (License.UPDATE_TO_UPDATE);

                                return (License.UPDATE_UPDATED);
                            }
                        }
                        // If node type is an attribute
                        else if (nType == XmlNodeType.Attribute)
                        {
                        }
                        // If node type is a text
                        else if (nType == XmlNodeType.Text)
                        {
                        }
                        // If the node type is an end element
                        else if (nType == XmlNodeType.EndElement)
                        {
                        }
                    }
                }
                Debug.WriteLine("License BADNETWORK");
            }
            catch (Exception e)
            {
                Debug.WriteLine("License BADNETWORK exception" + e.Message);
            }
            return (License.UPDATE_ERROR);
        }
    }
}
