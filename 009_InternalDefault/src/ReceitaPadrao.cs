/*
 * Builds an in-memory set of default image-processing recipes and turns a stored recipe back into
 * commands that can be run. GeraDadosDefault creates a group table and a recipe table through
 * TableCreate and keys the recipe table by id. PopulateReceitasDefault then adds five groups and
 * six recipes and finally calls geraXMLReceita. That method writes one XML document per recipe and
 * stores its bytes in the row's receita_file column: a root element from geraXMLHeader holding one
 * Command element per command from geraXMLCommando. PrepararReceita reads one recipe's blob back
 * and rebuilds its commands in document order, recognising four command types by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Vintasoft.Imaging.ImageProcessing;
using Vintasoft.Imaging.ImageProcessing.Fft.Filters;
using Vintasoft.Imaging.ImageProcessing.Filters;
using Vintasoft.Imaging.ImageProcessing.Color;
using System.Reflection;
using System.Xml;
using System.IO;

namespace InternalDefault
{
    public class ReceitaPadrao
    {
        /// <summary>
        /// Builds and returns a fully populated DataSet; each call creates a fresh one, so callers
        /// can change it without affecting later calls.
        /// </summary>
        public DataSet GeraDadosDefault()
        {
            DataSet dsDados = new DataSet("ReceitasMI");
            //Assembler o Dataset
            dsDados.Tables.Add(
                this.TableCreate(
                "Grupo_Receita",
                new List<string> { "id", "descricao" },
                new List<string> { "System.Int32", "System.String" }
                        ));

            // Only this table gets a primary key, because geraXMLReceita needs one for Rows.Find.
            // The key names "ID" while the column is "id", which still resolves because column
            // lookup by name falls back to a case-insensitive match.
            dsDados.Tables.Add(
                this.TableCreate(
                "Receita",
                new List<string> { "id", "descricao", "receita_file", "grupo_receita_id", "icone" },
                new List<string> { "System.Int32", "System.String", "System.Byte[]", "System.Int32", "System.String" }
                        ));

            //Create Primary Key for tables 
            dsDados.Tables["Receita"].PrimaryKey = new DataColumn[] { dsDados.Tables["Receita"].Columns["ID"] };

            //Populate Receitas Default
            PopulateReceitasDefault(ref dsDados);

            return dsDados;
        }

        #region Populate Dataset

        /// <summary>
        /// Adds the fixed group and recipe rows, then fills each recipe's XML blob. The rows must
        /// exist first, because geraXMLReceita finds them by ids 1 to 6 and fails on a missing row.
        /// </summary>
        private void PopulateReceitasDefault(ref DataSet dsDados)
        {
            //Group Receita
            DataRow drNew = dsDados.Tables["Grupo_Receita"].NewRow();
            // Group ids run from 1 to 5, and recipes point to group 2 or 5 through
            // grupo_receita_id. The DataSet declares no relation, so that link is not enforced.
            drNew["id"] = 1;
            drNew["descricao"] = "Tele SYMERIX";
            dsDados.Tables["Grupo_Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Grupo_Receita"].NewRow();
            drNew["id"] = 2;
            drNew["descricao"] = MultiLang.ml.ml_string(13, "Periapical");
            dsDados.Tables["Grupo_Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Grupo_Receita"].NewRow();
            drNew["id"] = 3;
            drNew["descricao"] = MultiLang.ml.ml_string(12, "Panoramica");
            dsDados.Tables["Grupo_Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Grupo_Receita"].NewRow();
            drNew["id"] = 4;
            drNew["descricao"] = MultiLang.ml.ml_string(11, "Oclusal");
            dsDados.Tables["Grupo_Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Grupo_Receita"].NewRow();
            drNew["id"] = 5;
            drNew["descricao"] = MultiLang.ml.ml_string(5, "Diversas");
            dsDados.Tables["Grupo_Receita"].Rows.Add(drNew);

            // Receita
            drNew = dsDados.Tables["Receita"].NewRow();
            // Each recipe starts with an empty receita_file that geraXMLReceita fills at the end
            // of this method; icone holds only a name string.
            drNew["id"] = 1;
            drNew["descricao"] = "Perio SYMERIX 1";
            drNew["receita_file"] = null;
            drNew["grupo_receita_id"] = 2;
            drNew["icone"] = "perio1";
            dsDados.Tables["Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Receita"].NewRow();
            drNew["id"] = 2;
            drNew["descricao"] = "Perio SYMERIX 2";
            drNew["receita_file"] = null;
            drNew["grupo_receita_id"] = 2;
            drNew["icone"] = "perio2";
            dsDados.Tables["Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Receita"].NewRow();
            drNew["id"] = 3;
            drNew["descricao"] = "Perio SYMERIX 3";
            drNew["receita_file"] = null;
            drNew["grupo_receita_id"] = 2;
            drNew["icone"] = "perio3";
            dsDados.Tables["Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Receita"].NewRow();
            drNew["id"] = 4;
            drNew["descricao"] = MultiLang.ml.ml_string(2, "Contraste") + " 1";
            drNew["receita_file"] = null;
            drNew["grupo_receita_id"] = 5;
            drNew["icone"] = "contrast1";
            dsDados.Tables["Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Receita"].NewRow();
            drNew["id"] = 5;
            drNew["descricao"] = MultiLang.ml.ml_string(2, "Contraste") + " 2";
            drNew["receita_file"] = null;
            drNew["grupo_receita_id"] = 5;
            drNew["icone"] = "contrast2";
            dsDados.Tables["Receita"].Rows.Add(drNew);

            drNew = dsDados.Tables["Receita"].NewRow();
            drNew["id"] = 6;
            drNew["descricao"] = "Endo SYMERIX";
            drNew["receita_file"] = null;
            drNew["grupo_receita_id"] = 2;
            drNew["icone"] = "endo";
            dsDados.Tables["Receita"].Rows.Add(drNew);


            geraXMLReceita(ref dsDados);
        }
        #endregion


        /// <summary>
        /// Returns the command list for one recipe id, or an empty list when no row has that id.
        /// Each Command element yields one ReceitaCommand, built from the element's text (the type
        /// name) and from property values matched by element name, so the order of property
        /// elements does not matter. The row's receita_file must hold XML bytes, because a DBNull
        /// value fails the byte[] cast.
        /// </summary>
        public List<ReceitaCommand> PrepararReceita(DataSet dsDados, int Receita_ID)
        {
            // The key is set again here so Find works on any DataSet that has a receita table with
            // an id column, not only on one built by GeraDadosDefault.
            dsDados.Tables["receita"].PrimaryKey = new DataColumn[] { dsDados.Tables["receita"].Columns["ID"] };
            DataRow drReceita = dsDados.Tables["receita"].Rows.Find(Receita_ID);

            List<ProcessingCommandWithRegion> lstReceita = new List<ProcessingCommandWithRegion>();
            List<ReceitaCommand> lstCommandsReceita = new List<ReceitaCommand>();
            List<ReceitaParams> lstParametrosCommand = new List<ReceitaParams>();

            if (drReceita == null)
            {
                return lstCommandsReceita;
            }

            XmlDocument xmlReceita = new XmlDocument();
            // With no resolver, external resources such as a DTD are not fetched while the blob is
            // parsed.
            xmlReceita.XmlResolver = null;
            xmlReceita.Load(new MemoryStream((byte[])drReceita["receita_file"]));

            List<string> lstTagCommandName = new List<string>();
            List<string> lstTagCommandValue = new List<string>();

            ProcessingCommandWithRegion cmd = null;
            for (int i = 0; i < xmlReceita.GetElementsByTagName("Command").Count; i++)
            {
                lstTagCommandName.Clear();
                lstTagCommandValue.Clear();
                lstParametrosCommand = new List<ReceitaParams>();
                // ChildNodes[0] is the text node written by WriteString in geraXMLCommando, so its
                // value is the command's type name, e.g. "MeanCommand".
                string cmdName = xmlReceita.GetElementsByTagName("Command")[i].FirstChild.Value;

                // Starting at 1 skips that text node; each remaining child is a property element,
                // recorded in two parallel lists. For example, <WindowSize>3</WindowSize> adds
                // "WindowSize" and "3". An empty property element has no FirstChild and would
                // throw here.
                for (int j = 1; j < xmlReceita.GetElementsByTagName("Command")[i].ChildNodes.Count; j++)
                {
                    lstTagCommandName.Add(xmlReceita.GetElementsByTagName("Command")[i].ChildNodes[j].Name);
                    lstTagCommandValue.Add(xmlReceita.GetElementsByTagName("Command")[i].ChildNodes[j].FirstChild.Value);

                }
                // Only the properties named in each branch are read back, and the sharpening
                // command's blending mode, filter and alpha are set to fixed values. If a needed
                // tag is absent, IndexOf returns -1 and the list indexer throws
                // ArgumentOutOfRangeException.
                if (cmdName == "ImageSharpeningCommand")
                {
                    cmd = new ImageSharpeningCommand()
                    {
                        BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                        Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                        OverlayAlpha = 1,
                        Radius = Convert.ToInt32(lstTagCommandValue[lstTagCommandName.IndexOf("Radius")])
                    };
                }
                else if (cmdName == "MeanCommand")
                {
                    cmd = new MeanCommand()
                    {
                        WindowSize = Convert.ToInt32(lstTagCommandValue[lstTagCommandName.IndexOf("WindowSize")])

                    };
                }

                else if (cmdName == "ChangeBrightnessContrastCommand")
                {
                    cmd = new ChangeBrightnessContrastCommand()
                    {
                        Contrast = Convert.ToInt32(lstTagCommandValue[lstTagCommandName.IndexOf("Contrast")]),
                        Brightness = Convert.ToInt32(lstTagCommandValue[lstTagCommandName.IndexOf("Brightness")])
                    };
                }
                else if (cmdName == "ChangeGammaCommand")
                {
                    cmd = new ChangeGammaCommand()
                    {
                        Blue = Convert.ToDouble(lstTagCommandValue[lstTagCommandName.IndexOf("Blue")]),
                        Green = Convert.ToDouble(lstTagCommandValue[lstTagCommandName.IndexOf("Green")]),
                        Red = Convert.ToDouble(lstTagCommandValue[lstTagCommandName.IndexOf("Red")])
                    };
                }
                lstReceita.Add(cmd);
                lstCommandsReceita.Add(
                    new ReceitaCommand()
                    {
                        command = cmd,
                        cmdParams = lstParametrosCommand
                    }
                );
            }

            return lstCommandsReceita;
        }

        #region Create XML File for BLOB and XmlLoader
        /// <summary>
        /// Writes one Command element for a command object: its type name as text, then one child
        /// element per writable public property, named after that property. Non-null, non-enum
        /// values are written with ToString, and enum values go through EnumTypeTo&lt;int&gt; and
        /// are stored as their integer value. For example, Radius 30 on ImageSharpeningCommand
        /// produces &lt;Radius&gt;30&lt;/Radius&gt;. A null writer or command writes nothing.
        /// </summary>
        private void geraXMLCommando(ref XmlWriter writer, object command)
        {
            if (writer != null && command != null)
            {

                writer.WriteStartElement("Command");
                writer.WriteString(command.GetType().Name);


                // GetProperties does not guarantee an order, which is harmless because
                // PrepararReceita looks properties up by name.
                for (int i = 0; i < command.GetType().GetProperties().Count<PropertyInfo>(); i++)
                {
                    if (command.GetType().GetProperties()[i].CanWrite)
                    {
                        // A null property value also falls to the else branch:
                        // EnumTypeTo<int>(null) fails inside Convert.ChangeType, the exception is
                        // caught, and the element is written as "0".
                        if (command.GetType().GetProperties()[i].GetValue(command, null) != null
                            && !command.GetType().GetProperties()[i].GetValue(command, null).GetType().IsEnum)
                        {
                            writer.WriteElementString(command.GetType().GetProperties()[i].Name,
                                command.GetType().GetProperties()[i].GetValue(command, null).ToString());
                        }
                        else
                        {
                            writer.WriteElementString(command.GetType().GetProperties()[i].Name,
                                EnumConvert.EnumTypeTo<int>(command.GetType().GetProperties()[i].GetValue(command, null)).ToString());
                        }
                    }

                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Starts a new indented XmlWriter on the given stream, returns it through the ref
        /// parameter, and opens the RecipeMI root with a Version attribute. The root stays open
        /// until the caller closes it after writing its commands.
        /// </summary>
        private void geraXMLHeader(ref XmlWriter writer, ref MemoryStream ms)
        {
            XmlWriterSettings opts = new XmlWriterSettings();
            opts.Indent = true;
            writer = XmlWriter.Create(ms, opts);


            writer.WriteComment("CaldaRel XML Recipe File");
            writer.WriteStartElement("RecipeMI");
            writer.WriteAttributeString("Version", "1.0");
        }

        /// <summary>
        /// Writes the XML blob for each of recipes 1 to 6 in turn, using a fresh stream and writer
        /// per recipe. Commands are written in the order PrepararReceita later rebuilds them; then
        /// the root is closed, the writer flushed, and the bytes stored in the matching row. Recipe
        /// 1, for example, holds sharpening with Radius 30 followed by a Mean with WindowSize 3.
        /// </summary>
        private void geraXMLReceita(ref DataSet dsDadosXml)
        {
            XmlWriter writer = null;

            MemoryStream ms = new MemoryStream();
            geraXMLHeader(ref writer, ref ms);


            #region PeriampicialMI_1

            //Aplication-Sequence of commands
            object cmdCommand = new ImageSharpeningCommand()
            {
                BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                OverlayAlpha = 1,
                Radius = 30
            };
            geraXMLCommando(ref writer, cmdCommand);

            cmdCommand = new MeanCommand() { WindowSize = 3 };
            geraXMLCommando(ref writer, cmdCommand);

            // Once every Command element has closed, this closes the RecipeMI root. Flush then
            // pushes the writer's buffered output into ms; without it, ToArray could return an
            // incomplete document.
            writer.WriteEndElement();
            //Flush memory in XML file
            writer.Flush();

            // Find relies on the primary key set in GeraDadosDefault; for a missing row it returns
            // null and the indexer throws.
            dsDadosXml.Tables["Receita"].Rows.Find(1)["receita_file"] = ms.ToArray();
            #endregion


            // A new stream and writer per recipe keep each blob a separate, complete document with
            // its own header comment and root.
            ms = new MemoryStream();
            geraXMLHeader(ref writer, ref ms);

            #region PeriampicialMI_2



            //Aplication-Sequence of commands
            cmdCommand = new ImageSharpeningCommand()
            {
                BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                OverlayAlpha = 1,
                Radius = 30
            };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new ImageSharpeningCommand()
            {
                BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                OverlayAlpha = 1,
                Radius = 30
            };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new MeanCommand() { WindowSize = 3 };
            geraXMLCommando(ref writer, cmdCommand);
            writer.WriteEndElement();
            //Flush memory in XML file
            writer.Flush();

            dsDadosXml.Tables["Receita"].Rows.Find(2)["receita_file"] = ms.ToArray();
            #endregion


            ms = new MemoryStream();
            geraXMLHeader(ref writer, ref ms);

            #region PeriampicialMI_3

            // Recipe 3 applies Mean with window size 5 first and then sharpens twice, the reverse
            // of recipe 1's order.
            cmdCommand = new MeanCommand() { WindowSize = 5 };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new ImageSharpeningCommand()
            {
                BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                OverlayAlpha = 1,
                Radius = 30
            };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new ImageSharpeningCommand()
            {
                BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                OverlayAlpha = 1,
                Radius = 30
            };
            geraXMLCommando(ref writer, cmdCommand);

            writer.WriteEndElement();
            //Flush memory in XML file
            writer.Flush();

            dsDadosXml.Tables["Receita"].Rows.Find(3)["receita_file"] = ms.ToArray();
            #endregion

            ms = new MemoryStream();
            geraXMLHeader(ref writer, ref ms);

            #region Contrast_1

            //Aplication-Sequence of commands
            cmdCommand = new ChangeBrightnessContrastCommand()
            {
                Contrast = 30,
                Brightness = -5
            };
            geraXMLCommando(ref writer, cmdCommand);
            // Recipe 4 pairs contrast 30 and brightness -5 with gamma 0.75 on all three channels,
            // stored as separate Blue, Green and Red elements.
            cmdCommand = new ChangeGammaCommand() { Blue = 0.75, Red = 0.75, Green=0.75 };
            geraXMLCommando(ref writer, cmdCommand);

            writer.WriteEndElement();
            //Flush memory in XML file
            writer.Flush();

            dsDadosXml.Tables["Receita"].Rows.Find(4)["receita_file"] = ms.ToArray();

            #endregion


            ms = new MemoryStream();
            geraXMLHeader(ref writer, ref ms);

            #region Contrast_2

            cmdCommand = new ChangeBrightnessContrastCommand()
            {
                Contrast = 15,
                Brightness = -10
            };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new ChangeGammaCommand() { Blue = 0.60, Red = 0.60, Green = 0.60 };
            geraXMLCommando(ref writer, cmdCommand);

            writer.WriteEndElement();
            //Flush memory in XML file
            writer.Flush();

            dsDadosXml.Tables["Receita"].Rows.Find(5)["receita_file"] = ms.ToArray();
            #endregion

            #region ContrastMI_3

            ms = new MemoryStream();
            geraXMLHeader(ref writer, ref ms);

            cmdCommand = new ChangeBrightnessContrastCommand()
            {
                Contrast = 15,
                Brightness = -10
            };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new ChangeGammaCommand() { Blue = 0.60, Red = 0.60, Green = 0.60 };
            geraXMLCommando(ref writer, cmdCommand);
            cmdCommand = new ImageSharpeningCommand()
            {
                BlendingMode = Vintasoft.Imaging.ImageProcessing.BlendingMode.Normal,
                Filter = Vintasoft.Imaging.ImageProcessing.Fft.Filtering.FrequencyFilterType.UnsharpMasking,
                OverlayAlpha = 1,
                Radius = 20
            };
            geraXMLCommando(ref writer, cmdCommand);

            writer.WriteEndElement();
            //Flush memory in XML file
            writer.Flush();

            // Recipe 6 repeats recipe 5's brightness, contrast and gamma steps and adds sharpening
            // with Radius 20.
            dsDadosXml.Tables["Receita"].Rows.Find(6)["receita_file"] = ms.ToArray();

            #endregion

        }
        #endregion

        /// <summary>
        /// Creates an empty table from two parallel lists: column FieldName[i] gets the type
        /// resolved from the full type name FieldType[i]. For example, "System.Byte[]" gives a
        /// byte-array column. FieldType needs at least as many entries as FieldName.
        /// </summary>
        private DataTable TableCreate(string strTableName, List<string> FieldName, List<string> FieldType)
        {
            DataTable dtTemp = new DataTable(strTableName);
            for (int i = 0; i < FieldName.Count; i++)
            {
                dtTemp.Columns.Add(new DataColumn(FieldName[i], System.Type.GetType(FieldType[i])));
            }
            return dtTemp;
        }
    }

    public static class EnumConvert
    {
        /// <summary>
        /// Converts a value to T. When T is an enum, Enum.ToObject builds the member from the
        /// value; otherwise Convert.ChangeType is tried, and any exception yields default(T). For
        /// example, EnumTypeTo&lt;int&gt; of an enum member returns its underlying integer, and
        /// EnumTypeTo&lt;int&gt;(null) returns 0.
        /// </summary>
        public static T EnumTypeTo<T>(object value)
        {
            Type expectedType = typeof(T);
            if (!expectedType.IsGenericType && expectedType.IsEnum)
                return (T)Enum.ToObject(expectedType, value);
            try
            {
                return (T)Convert.ChangeType(value, expectedType);
            }
            catch
            {
                return default(T);
            }
        }

    }

}
