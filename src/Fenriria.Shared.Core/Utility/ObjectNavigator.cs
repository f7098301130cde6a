using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Fenriria.Shared.Core {
    /// <summary>
    /// Use this class to describe object navigations hierarchies
    /// </summary>
    [Serializable]
    public class ObjectNavigator {
        /// <summary>
        /// The current property name
        /// </summary>
        private string propertyName;
        /// <summary>
        /// The remaining navigation procedures
        /// </summary>
        private string objectNavigation;
        /// <summary>
        /// Indicates wether the current property name has more navigations
        /// </summary>
        private bool hasObjectNavigation = false;

        /// <summary>
        /// Provides a static based identity context
        /// </summary>
        private string objectTypeName;
        /// <summary>
        /// Provides a data based idenetify context i.e. "A.Name"
        /// </summary>
        private string identifier;

        /// <summary>
        /// XmlSerializer needs this constructor. It builds the instance here and then fills each
        /// property from its attribute.
        /// </summary>
        public ObjectNavigator() {
        }

        /// <summary>
        /// Constructs a new property based object navigator, and determines if any remain
        /// </summary>
        /// <param name="objectNavigation"></param>
        public ObjectNavigator(string objectNavigation) {
            // The path is split at the first dot only, so "A.B.C" gives "A" and "B.C". A dot at
            // position 0 is not a split, so ".A" stays one name. A null path throws.
            if(objectNavigation.IndexOf(".") > 0) {
                this.propertyName = objectNavigation.Substring(0, objectNavigation.IndexOf("."));
                this.objectNavigation = objectNavigation.Substring(objectNavigation.IndexOf(".") + 1);
                this.hasObjectNavigation = true;
            }
            else {
                this.propertyName = objectNavigation;
                this.objectNavigation = String.Empty;
            }
        }

        /// <summary>
        /// Constructs a new property based object navigator, and determines if any remain
        /// </summary>
        /// <param name="typeName">i.e. Brand for Brand.Name</param>
        /// <param name="ident">Name i.e....</param>
        public ObjectNavigator(string typeName, string ident) {
            // Leaves PropertyName null and HasObjectNavigation false, because no path is split
            // here.
            this.ObjectTypeName = typeName;
            this.Identifier = ident;
        }

        /// <summary>
        /// Constructs a new property based object navigator, and determines if any remain
        /// </summary>
        /// <param name="ObjectTypeName"></param>
        /// <param name="Identifier"></param>
        /// <param name="PropertyName"></param>
        public ObjectNavigator(string ObjectTypeName, string Identifier, string PropertyName) {
            // PropertyName is stored as given and not split, so HasObjectNavigation stays false
            // even if the name holds a dot.
            this.ObjectTypeName = ObjectTypeName;
            this.Identifier = Identifier;
            this.propertyName = PropertyName;
        }

        /// <summary>
        /// Gets the top level property
        /// </summary>

        [System.Xml.Serialization.XmlAttributeAttribute]
        [DefaultValue((string)null)]
        public string PropertyName {
            // With DefaultValue null, XmlSerializer writes no attribute for a null value, and
            // reading back leaves it null. The same holds for the false flag below.
            get {
                return propertyName;
            }
            set {
                propertyName = value;
            }
        }

        /// <summary>
        /// Gets the remaining property navigations, if any
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute]
        [DefaultValue((string)null)]
        public string ObjectNavigation {
            get {
                return objectNavigation;
            }
            set {
                objectNavigation = value;
            }
        }

        /// <summary>
        /// Determines if our current instance holds remaining object graph properties
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute]
        [DefaultValue(false)]
        public bool HasObjectNavigation {
            get {
                return hasObjectNavigation;
            }
            // This is settable so that deserializing restores the flag. Deserializing never runs
            // the splitting constructor, and without this the flag would always read false.
            set {
                hasObjectNavigation = value;
            }
        }

        /// <summary>
        /// Gets the object context 
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute]
        [DefaultValue((string)null)]
        public string ObjectTypeName {
            get {
                return objectTypeName;
            }
            set {
                objectTypeName = value;
            }
        }

        /// <summary>
        /// Gets the data identifier, i.e. "A.Name"
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute]
        [DefaultValue((string)null)]
        public string Identifier {
            get {
                return identifier;
            }
            set {
                identifier = value;
            }
        }
    }
}
