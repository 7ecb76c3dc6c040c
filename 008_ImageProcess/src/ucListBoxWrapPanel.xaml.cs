/*
 * A user control whose list box, myListBox, reports item changes to an overridable handler and can
 * receive a wrapping item layout. The constructor hooks the Items collection; SetHeight writes an
 * ItemsPanelTemplate as XAML text, parses it and returns it without applying it.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Windows.Markup;

namespace EvviZa
{
    /// <summary>
    /// Interaction logic for ucListBoxWrapPanel.xaml
    /// </summary>
    public partial class ucListBoxWrapPanel : UserControl
    {
        public ucListBoxWrapPanel()
        {
            // Must run before the subscription below, since myListBox exists only after the XAML
            // is loaded.
            InitializeComponent();
            ((INotifyCollectionChanged)this.myListBox.Items).CollectionChanged += new NotifyCollectionChangedEventHandler(ListView_CollectionChanged);
        }

        /// <summary>
        /// Derived controls can override this to react to item adds, removals or resets.
        /// </summary>
        protected virtual void ListView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
            }
        }

        public ItemsPanelTemplate SetHeight(int height)
        {
            // XamlReader maps ItemsPanelTemplate and WrapPanel through this WPF namespace.
            XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            XNamespace local = "clr-namespace:Captura.ucListBoxWrapPanel;assembly=Captura.ucListBoxWrapPanel";


            // Binding MaxWidth to myListBox.Width makes horizontal items wrap onto new rows.
            XElement genericStyle =
                new XElement(presentation + "ItemsPanelTemplate",
                          new XElement(presentation + "WrapPanel",
                              new XAttribute("IsItemsHost", "True"),
                              new XAttribute("MaxWidth", "{Binding ElementName=myListBox, Path=Width}"),
                              new XAttribute("Orientation", "Horizontal"),
                              new XAttribute("Name", "lstWrapPanel")));


            StringReader stringReader = new StringReader(genericStyle.ToString());
            XmlReader xmlReader = XmlReader.Create(stringReader);

            // The cast yields null if the parsed root is not an ItemsPanelTemplate.
            ItemsPanelTemplate myTemplate = XamlReader.Load(xmlReader) as ItemsPanelTemplate;

            return myTemplate;           
        }
    }
}
