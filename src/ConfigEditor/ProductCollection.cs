using System;
using System.Configuration;

namespace ConfigEditor
{
    /// <summary>
    /// ProductCollection Class
    /// </summary>
    public class ProductCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// ProductCollection constructor
        /// </summary>
        public ProductCollection()
        {
            //empty
        }

        /// <summary>
        /// CollectionType override
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // AddRemoveClearMap lets the file use add, remove and clear elements, and
                // inherited entries from parent configuration files merge by key.
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        /// <summary>
        /// Create New Element Method Override
        /// </summary>
        /// <returns>New Element</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ProductConfigElement();
        }

        /// <summary>
        /// GetElementKey method override
        /// </summary>
        /// <param name="element">ConfigurationElement</param>
        /// <returns>Element Name</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The product name is the map key, so two entries with the same name resolve to one
            // element.
            return ((ProductConfigElement)element).Name;
        }

        /// <summary>
        /// Indexer definition
        /// </summary>
        /// <param name="Name">product name property</param>
        /// <returns>index</returns>
        public new ProductConfigElement this[string Name]
        {
            get
            {
                // Returns null when no product has this name; the lookup uses the collection's key
                // comparison, not the case-insensitive match used by ConfigurationInfoProxy.
                return (ProductConfigElement)BaseGet(Name);
            }
        }

        /// <summary>
        /// Index of mehod definition
        /// </summary>
        /// <param name="prod">ProductConfigElement</param>
        /// <returns>Index</returns>
        public int IndexOf(ProductConfigElement prod)
        {
            return BaseIndexOf(prod);
        }

        /// <summary>
        /// Add Method Definition
        /// </summary>
        /// <param name="prod">ProductConfigElement</param>
        public void Add(ProductConfigElement prod)
        {
            BaseAdd(prod);
        }

        /// <summary>
        /// Base Add Method Override
        /// </summary>
        /// <param name="element">ConfigurationElement</param>
        protected override void BaseAdd(ConfigurationElement element)
        {
            //creating temp instance of ProductConfigElement
            ProductConfigElement tempElement = new ProductConfigElement();
            //assingning values to the temp object which are read from app.config file
            tempElement.Name = (string)element.ElementInformation.Properties["name"].Value;
            // ElementInformation reads the element's property bag, which backs Name, Type and
            // Dll whether they were read from the file or set in code.
            tempElement.Type = (string)element.ElementInformation.Properties["type"].Value;
            tempElement.Dll = (string)element.ElementInformation.Properties["dll"].Value;
            //adding the product to Products collection
            BaseAdd(tempElement, false); 
        }
    }   
}
