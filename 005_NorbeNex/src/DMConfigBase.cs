/*
 * Serves as the base for configuration classes that keep their values as child elements of named
 * sections in a shared XmlDocument. Subclasses pass a section tag and a child name to GetData and
 * SetData; both search only the first element with that tag and compare child names
 * case-insensitively. GetData adds a missing child with empty text, and SetData raises DataChanged
 * after writing. CreateType and CreateNode build sections and children, and one CreateNode
 * overload inserts an XML comment by round-tripping the whole document through XDocument. Encrypt
 * and Decrypt convert strings to and from Base64 AES text, using a key derived from IVa and a
 * salt. isDefaultValues compares a subclass's current sensor properties with the per-sensor table
 * in GetDefaultValues.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace NorbeNex
{
    public class DMConfigBase
    {
        protected string strPath;
        /// <summary>
        /// Set by subclasses such as DMApplication; SetData and GetData still receive the document
        /// as an argument.
        /// </summary>
        protected XmlDocument xmlDoc;
        
        public enum eConfiguration
        {
            eConfCalibrationFile = 8,
            eConfMarkMI = 16
        }

        // Configuração específica para definição do EMISSOR do Raio X (Hardware)
        public enum eXRayEmissor : byte
        {
            xRayEmissorAC = 0,  // 0 - AC
            xRayEmissorDC = 1   // 1 - DC
        }

        // Sensores disponíveis
        public enum eXRaySensor : byte
        {
            /// <summary>
            /// The base values 1, 2, 4 and 8 are single bits, which lets XDR_AND_CLASSIC combine
            /// two of them.
            /// </summary>
            xRayNone = 0,
            xRayEvo = 1,
            xRayFit = 2,
            xRayEvoS = 4,
            xRayEvoH = 8,
            // Os mesmos sensores com os nomes usados pelas telas e pelos drivers
            NoSensor = xRayNone,
            /// <summary>
            /// Aliases share the underlying value of a base member, so converting such a value back
            /// to a name may give any of the names that share it.
            /// </summary>
            EVO = xRayEvo, Evolution = xRayEvo, EvoESensor = xRayEvo, SensorDriver_E = xRayEvo,
            FIT = xRayFit, Fit = xRayFit, XDR = xRayFit, FitSensor_USB = xRayFit, SensorDriver_F = xRayFit,
            EVOs = xRayEvoS, XDR_Classic = xRayEvoS, iRay = xRayEvoS, FitSensor = xRayEvoS, SensorDriver_S = xRayEvoS,
            EVOh = xRayEvoH, Hamamatsu = xRayEvoH, Hama = xRayEvoH, EvoHSensor = xRayEvoH, SensorDriver_HD = xRayEvoH,
            /// <summary>
            /// Fit (2) OR EvoS (4) gives 6; GetDefaultValues has no case for 6 and returns null for
            /// it.
            /// </summary>
            XDR_AND_CLASSIC = xRayFit | xRayEvoS
        };
        
        // Propriedades de sonfiguração do XRAY
        protected enum eXRayProp : int
        {
            /// <summary>
            /// Used as the second key when looking up a default in GetDefaultValues.
            /// </summary>
            xRayPropApplyFilters = 0,
            xRayPropTimeout = 1,
            xRayPropPrintDate = 2,
            xRayPropPrintLogo = 3,
            xRayPropGamma = 4,
            xRayPropBrightness = 5,
            xRayPropContrast = 6,   
            xRayPropCorrection = 7,
            xRayPropBining = 8,
            xRayPropSimulator = 9,
            xRayPropInterval = 10,
            xRayPropPreEqualize = 11,
            xRayPropAdvSetting = 12,
            xRayPropThreshold = 13,
            xRayPropStartThreshold = 14,
            xRayPropEndThreshold = 15,
            xRayPropMinExp = 16,
            xRayPropMaxExp = 17,
            xRayPropStatEnabled = 18,
            xRayPropDeveloper = 19,
            xRayPropArmTime = 20,
            xRayPropConfiguration = 21
        };
        
        // Chave de criptografia
        protected byte[] IVa = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public DMConfigBase()
        {
        }

        #region Direcionar para Gercial (RetVisor, DMPrint)
        // Cria a estrutura superior do XML, particinando por node de informação
        protected XmlNode CreateType(ref XmlDocument xmlDoc, string strType)
        {
            XmlNode _NewType;
            // Appends the section as the last child of the root element; the document must already
            // have a root, because DocumentElement is null otherwise.
            _NewType = xmlDoc.CreateElement(strType);
            xmlDoc.DocumentElement.AppendChild(_NewType);
            
            return _NewType;
        }
        // Cria os nodes vinculados à estrutura superior do documento
        protected void CreateNode(ref XmlDocument xmlDoc, XmlNode typeNode, string strNode, string strInnerText)
        {
            // The section is found again by XPath ".//" plus its name, which returns the first
            // element with that name anywhere in the document, not necessarily typeNode itself.
            XmlNode _typeNode = xmlDoc.SelectSingleNode(".//" + typeNode.Name);
            XmlNode _newNode = xmlDoc.CreateNode(XmlNodeType.Element, strNode, null);
            _newNode.InnerText = strInnerText;
            // When the section has no children, LastChild is null and InsertAfter puts the new
            // element at the start; otherwise it goes after the last child.
            _typeNode.InsertAfter(_newNode, _typeNode.LastChild);
        }

        // Cria os nodes com comentário vinculados à estrutura superior do documento
        protected void CreateNode(ref XmlDocument xmlDoc, ref XmlNode typeNode, string strNode, string strInnerText, string strComment)
        {
            // Adds the element first so the comment can be placed right before it.
            CreateNode(ref xmlDoc, typeNode, strNode, strInnerText);

            XDocument _xmlDoc = XDocument.Parse(xmlDoc.OuterXml);
            // The section must be a direct child of the root, because Element only searches direct
            // children; otherwise Element returns null and the next call throws. With duplicate
            // child names, the comment goes before the first match.
            XElement _typeNode = _xmlDoc.Root.Element(typeNode.Name)           // select DMConfig node
                                                .Element(strNode);                             // select its child

            XComment _nodeComment = new XComment(strComment);    // Comment to add to child
            _typeNode.AddBeforeSelf(_nodeComment);                   // Insert comment before child

            // LoadXml replaces every node of the same XmlDocument object, so XmlNode references
            // taken before this call, including typeNode, no longer belong to the document
            // afterwards.
            xmlDoc.LoadXml(GetXmlDocument(_xmlDoc).OuterXml);
        }

        // Converte XDocument em XmlDocument
        private XmlDocument GetXmlDocument(XDocument document)
        {
            // Loads the nodes through a reader over the XDocument, then adds a declaration built
            // from document.Declaration at the front when one exists.
            using (XmlReader reader = document.CreateReader())
            {
                XmlDocument returnDocument = new XmlDocument();

                // Load xml document data
                returnDocument.Load(reader);

                if (document.Declaration != null)
                {
                    XmlDeclaration _dec = returnDocument.CreateXmlDeclaration(
                                            document.Declaration.Version,
                                            document.Declaration.Encoding,
                                            document.Declaration.Standalone
                                            );

                    // Set declaration
                    returnDocument.InsertBefore(_dec, returnDocument.FirstChild);
                }

                return returnDocument;
            }
        }

        // Atualiza valores do documento XmlDocument
        protected void SetData(XmlDocument xmlDoc, string strType, string strName, string strValue)
        {
            // Only the first element with the tag strType is searched, and only the first child
            // whose name matches case-insensitively is changed. If the section or the child is
            // missing, nothing is written and no event is raised; when a match is found, the event
            // fires even if the text is unchanged.
            if (xmlDoc.GetElementsByTagName(strType).Count > 0)
            {
                for (int _i = 0; _i < xmlDoc.GetElementsByTagName(strType)[0].ChildNodes.Count; _i++)
                {
                    if (xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[_i].Name.ToLower().Equals(strName.ToLower()))
                    {
                        xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[_i].InnerText = strValue;

                        // The event is null while nobody has subscribed, so it is checked before
                        // being invoked.
                        if (DataChanged != null)
                            DataChanged(this, new EventArgs());
                        break;
                    }
                }
            }
        }

        // Retornar valores do documento XmlDocument
        protected string GetData(XmlDocument xmlDoc, string strType, string strName)
        {
            // Returns an empty string when the section or the child is missing, or when the
            // child's text is empty, so callers cannot tell these cases apart.
            string _retorno = "";
            bool _found = false;
            if (xmlDoc.GetElementsByTagName(strType).Count > 0)
            {
                for (int _i = 0; _i < xmlDoc.GetElementsByTagName(strType)[0].ChildNodes.Count; _i++)
                {
                    if (xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[_i].Name.ToLower().Equals(strName.ToLower()))
                    {
                        _retorno = xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[_i].InnerText;
                        _found = true;
                        break;
                    }
                }
                if (!_found)
                {
                    // A missing child is appended with empty text so a later SetData finds it. For
                    // example, reading LastRemove from an APPLICATION section without that child
                    // appends an empty LastRemove element and returns an empty string. A missing
                    // section is not created.
                    CreateNode(ref xmlDoc, xmlDoc.GetElementsByTagName(strType)[0], strName, "");
                }
            }
            return _retorno;
        }

        // Retonar valores do documento XmlDocument com comentários
        protected string GetData(XmlDocument xmlDoc, string strType, string strName, string strComment)
        {
            // Same lookup as the overload above, but a missing child is created through the
            // comment overload of CreateNode, which reloads the whole document.
            string _retorno = "";
            bool _found = false;
            if (xmlDoc.GetElementsByTagName(strType).Count > 0)
            {
                for (int _i = 0; _i < xmlDoc.GetElementsByTagName(strType)[0].ChildNodes.Count; _i++)
                {
                    if (xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[_i].Name.ToLower().Equals(strName.ToLower()))
                    {
                        _retorno = xmlDoc.GetElementsByTagName(strType)[0].ChildNodes[_i].InnerText;
                        _found = true;
                        break;
                    }
                }

                if (!_found)
                {
                    XmlNode _typeNode = xmlDoc.GetElementsByTagName(strType)[0];
                    CreateNode(ref xmlDoc, ref _typeNode, strName, "", strComment);
                }
            }
            return _retorno;
        }

        // Converte uma string no formato "{X=0, Y=0}" em um PointF
        protected PointF StringToPoint(string strPoint)
        {
            // Parses the text that PointF.ToString produces. For example, "{X=1.5, Y=2}" splits
            // into "", "X", "1.5", "Y", "2", "", so index 1 and index 3 must be the labels and
            // index 2 and index 4 the numbers.
            PointF _retorno = new PointF();
            try
            {
                if (!strPoint.Equals(""))
                {
                    string[] _parts = strPoint.Split(new[] { "{", "=", ", ", "}" }, StringSplitOptions.None);
                    if (_parts[1].Trim().Equals("X") && _parts[3].Trim().Equals("Y"))
                    {
                        // Convert.ToDecimal uses the current culture's number format; any parse
                        // error, a null input or a short array falls into the catch and returns
                        // PointF.Empty.
                        _retorno.X = (float)Convert.ToDecimal(_parts[2]);
                        _retorno.Y = (float)Convert.ToDecimal(_parts[4]);
                    }
                }
                else
                {
                    _retorno = PointF.Empty;
                }
            }
            catch
            {
                _retorno = PointF.Empty;
            }
            return _retorno;
        }

        // Converte uma string no formato "true/false" em um booleano
        protected bool StringToBool(string strBool)
        {
            bool _value;
            // bool.TryParse accepts "True" or "false" in any letter case with surrounding
            // whitespace; null, empty or other text gives false.
            if (bool.TryParse(strBool, out _value))
                return _value;
            return false;
        }

        // Metodo para criptografar string
        protected string Encrypt(string text, string salt)
        {
            try
            {
                using (var aes = new AesManaged())
                {
                    // The salt must be at least 8 bytes or Rfc2898DeriveBytes throws, which the
                    // catch turns into an empty string; the salt "DMApplication" is 13 UTF-8
                    // bytes.
                    var deriveBytes = new Rfc2898DeriveBytes(Encoding.UTF8.GetString(IVa, 0, IVa.Length), Encoding.UTF8.GetBytes(salt));

                    // 16 bytes give an AES-128 key; the IV reuses the key bytes, so Decrypt can
                    // rebuild both from the same password and salt without storing them.
                    aes.Key = deriveBytes.GetBytes(16);
                    aes.IV = aes.Key;

                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            var plainBytes = Encoding.UTF8.GetBytes(text);
                            cryptoStream.Write(plainBytes, 0, plainBytes.Length);

                            // FlushFinalBlock writes the padded last block, so the output is a
                            // multiple of 16 bytes. For example, "False" plus a ten-character date
                            // is 15 bytes, which becomes one 16-byte block and 24 Base64
                            // characters.
                            cryptoStream.FlushFinalBlock();
                        }

                        var cryptBytes = memoryStream.ToArray();

                        var base64 = Convert.ToBase64String(cryptBytes);
                        return base64;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        // Metodo para decriptografar string
        protected string Decrypt(string text, string salt)
        {
            try
            {
                using (var aes = new AesManaged())
                {
                    // Must use the same IVa content and salt as Encrypt, or the derived key
                    // differs and decryption fails.
                    var deriveBytes = new Rfc2898DeriveBytes(Encoding.UTF8.GetString(IVa, 0, IVa.Length), Encoding.UTF8.GetBytes(salt));

                    aes.Key = deriveBytes.GetBytes(16);
                    aes.IV = aes.Key;

                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            // Text that is not valid Base64 throws here and yields an empty
                            // string.
                            var cryptBytes = Convert.FromBase64String(text);
                            cryptoStream.Write(cryptBytes, 0, cryptBytes.Length);

                            // Flush does not finish decryption; the last block is processed and
                            // its padding removed when the using block disposes cryptoStream. A
                            // wrong key usually fails at that point and is caught.
                            cryptoStream.Flush();
                        }

                        // ToArray still works after the CryptoStream has closed the MemoryStream.
                        var plainBytes = memoryStream.ToArray();
                        var plainText = Encoding.UTF8.GetString(plainBytes, 0, plainBytes.Length);
                        return plainText;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region Direciona para RetVisor
        // Verifica se todos os valores de configuração do sensor em questão estão com os valores padrão
        public bool isDefaultValues()
        {
            // Only instances of DMEvoComm, DMFitComm or DMHamaComm can return true; any other type
            // returns false.
            bool _Default = false;
            // Configuração do RetVisor (EVO)
            if (this is DMEvoComm)
            {
                DMEvoComm _Evo = this as DMEvoComm;
                // Each cast unboxes a default from GetDefaultValues, so each compared property
                // needs a non-null default of exactly int or bool for this sensor; unboxing null
                // would throw.
                if (_Evo.ApplyFilters == (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropApplyFilters) &&
                    _Evo.TimeOut == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropTimeout) &&
                    _Evo.PrintDate == (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintDate) &&
                    _Evo.PrintLogo == (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPrintLogo) &&
                    _Evo.Gamma == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropGamma) &&
                    _Evo.Brightness == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBrightness) &&
                    _Evo.Contrast == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropContrast) &&
                    _Evo.Correction == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropCorrection) &&
                    _Evo.Bining == (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropBining) &&
                    _Evo.Simulator == (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropSimulator) &&
                    _Evo.Interval == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropInterval) &&
                    _Evo.PreEqualizeConfig == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropPreEqualize) &&
                    _Evo.AdvSetting == (bool)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropAdvSetting) &&
                    _Evo.Threshold == (int)GetDefaultValues(eXRaySensor.xRayEvo, eXRayProp.xRayPropThreshold))
                    _Default = true;
            }
            // Configuração do RetVisorS (FIT)
            else if (this is DMFitComm)
            {
                DMFitComm _Fit = this as DMFitComm;
                // Bining is not compared here because its Fit default is null.
                if (_Fit.ApplyFilters == (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropApplyFilters) &&
                    _Fit.TimeOut == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropTimeout) &&
                    _Fit.PrintDate == (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintDate) &&
                    _Fit.PrintLogo == (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPrintLogo) &&
                    _Fit.Gamma == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropGamma) &&
                    _Fit.Brightness == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropBrightness) &&
                    _Fit.Contrast == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropContrast) &&
                    _Fit.Correction == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropCorrection) &&
                    _Fit.Simulator == (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropSimulator) &&
                    _Fit.Interval == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropInterval) &&
                    _Fit.PreEqualizeConfig == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropPreEqualize) &&
                    _Fit.AdvSetting == (bool)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropAdvSetting) &&
                    _Fit.Threshold == (int)GetDefaultValues(eXRaySensor.xRayFit, eXRayProp.xRayPropThreshold))
                    _Default = true;
            }
            // Configuração do RetVisorH (HAMA HS4550)
            else if (this is DMHamaComm)
            {
                DMHamaComm _Evo = this as DMHamaComm;
                // Compares StartThreshold and EndThreshold instead of Threshold, whose default for
                // this sensor is null.
                if (_Evo.ApplyFilters == (bool)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropApplyFilters) &&
                    _Evo.TimeOut == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropTimeout) &&
                    _Evo.PrintDate == (bool)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropPrintDate) &&
                    _Evo.PrintLogo == (bool)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropPrintLogo) &&
                    _Evo.Gamma == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropGamma) &&
                    _Evo.Brightness == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropBrightness) &&
                    _Evo.Contrast == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropContrast) &&
                    _Evo.Correction == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropCorrection) &&
                    _Evo.Simulator == (bool)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropSimulator) &&
                    _Evo.Interval == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropInterval) &&
                    _Evo.PreEqualizeConfig == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropPreEqualize) &&
                    _Evo.AdvSetting == (bool)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropAdvSetting) &&
                    _Evo.StartThreshold == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropStartThreshold) &&
                    _Evo.EndThreshold == (int)GetDefaultValues(eXRaySensor.xRayEvoH, eXRayProp.xRayPropEndThreshold))
                    _Default = true;
            }

            return _Default;
        }

        // Retorna o valor inicial da propriedade em questão de acordo com o sensor
        protected static object GetDefaultValues(eXRaySensor sensor, eXRayProp xRayProperty)
        {
            // Returns null for sensors without a case, such as xRayNone or XDR_AND_CLASSIC, and
            // for properties that have no case in a sensor's table.
            object _Default = null;

            switch (sensor)
            {
                case eXRaySensor.xRayEvo:
                    switch (xRayProperty)
                    {
                        case eXRayProp.xRayPropApplyFilters:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropTimeout:
                            _Default = 5;
                            break;
                        case eXRayProp.xRayPropPrintDate:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropPrintLogo:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropGamma:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropBrightness:
                            _Default = 0; 
                            break;
                        case eXRayProp.xRayPropContrast:
                            _Default = 0; 
                            break;
                        case eXRayProp.xRayPropCorrection:
                            _Default = 100;
                            break;
                        // Evo is the only sensor with a non-null Bining default.
                        case eXRayProp.xRayPropBining:
                            _Default = true;
                            break;
                        case eXRayProp.xRayPropSimulator:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropInterval:
                            _Default = 3000;
                            break;
                        case eXRayProp.xRayPropPreEqualize:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropAdvSetting:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropThreshold:
                            _Default = 250;
                            break;
                        case eXRayProp.xRayPropStartThreshold:
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropEndThreshold:
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropMinExp:
                            _Default = 1547;
                            break;
                        case eXRayProp.xRayPropMaxExp:
                            _Default = 3047;
                            break;
                        case eXRayProp.xRayPropStatEnabled:
                            _Default = true;
                            break;
                        case eXRayProp.xRayPropDeveloper:
                            _Default = true;
                            break;
                        case eXRayProp.xRayPropArmTime:
                            _Default = 0;
                            break;
                        case eXRayProp.xRayPropConfiguration:
                            _Default = 0;
                            break;
                    }
                    break;
                case eXRaySensor.xRayFit:
                // Fit and EvoS fall through to one shared table, so both get identical defaults.
                case eXRaySensor.xRayEvoS:
                    switch (xRayProperty)
                    {
                        case eXRayProp.xRayPropApplyFilters:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropTimeout:
                            _Default = 5;
                            break;
                        case eXRayProp.xRayPropPrintDate:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropPrintLogo:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropGamma:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropBrightness:
                            _Default = 0;
                            break;
                        case eXRayProp.xRayPropContrast:
                            _Default = 0;
                            break;
                        case eXRayProp.xRayPropCorrection:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropBining:
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropSimulator:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropInterval:
                            _Default = 3000;
                            break;
                        case eXRayProp.xRayPropPreEqualize:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropAdvSetting:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropThreshold:
                            _Default = 250;
                            break;
                        case eXRayProp.xRayPropStartThreshold:
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropEndThreshold:
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropMinExp:
                            // The only value in this table that differs from the Evo table.
                            _Default = 1300;
                            break;
                        case eXRayProp.xRayPropMaxExp:
                            _Default = 3047;
                            break;
                        case eXRayProp.xRayPropStatEnabled:
                            _Default = true;
                            break;
                        case eXRayProp.xRayPropDeveloper:
                            _Default = true;
                            break;
                        case eXRayProp.xRayPropArmTime:
                            _Default = 0;
                            break;
                        case eXRayProp.xRayPropConfiguration:
                            _Default = 0;
                            break;
                    }
                    break;
                case eXRaySensor.xRayEvoH:
                    // This table has no cases for MinExp, MaxExp, StatEnabled, Developer or
                    // ArmTime, so those return null for this sensor.
                    switch (xRayProperty)
                    {
                        case eXRayProp.xRayPropApplyFilters:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropTimeout:
                            _Default = 5;
                            break;
                        case eXRayProp.xRayPropPrintDate:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropPrintLogo:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropGamma:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropBrightness:
                            _Default = 0;
                            break;
                        case eXRayProp.xRayPropContrast:
                            _Default = 0;
                            break;
                        case eXRayProp.xRayPropCorrection:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropBining:
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropSimulator:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropInterval:
                            _Default = 3000;
                            break;
                        case eXRayProp.xRayPropPreEqualize:
                            _Default = 100;
                            break;
                        case eXRayProp.xRayPropAdvSetting:
                            _Default = false;
                            break;
                        case eXRayProp.xRayPropThreshold:
                            // Threshold is null here; StartThreshold gives 440 and EndThreshold
                            // gives 437.
                            _Default = null;
                            break;
                        case eXRayProp.xRayPropStartThreshold:
                            _Default = 440;
                            break;
                        case eXRayProp.xRayPropEndThreshold:
                            _Default = 437;
                            break;
                        case eXRayProp.xRayPropConfiguration:
                            _Default = 0;
                            break;
                    }
                    break;
            }
            return _Default;
        }
        #endregion

        /// <summary>
        /// Raised by SetData with this object as sender each time a matching child is written.
        /// </summary>
        public event EventHandler DataChanged;
    }
}
