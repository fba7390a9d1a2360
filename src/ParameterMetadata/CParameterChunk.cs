/*
 * Parses one parameter chunk from XML and indexes its parameters and groups for lookup. The
 * constructor treats a nameless node as the master chunk, copies the parameters of an optional
 * base chunk and sets up collection item types. It then walks the child elements: each "Parameter"
 * element becomes a parameter, and any other element names a template chunk whose parameters and
 * groups are copied in under that element's id. Base, template and item-type chunks come from
 * metadata.GetChunk, so they must be loaded before this one.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace GUIEditor.ParameterMetadata
{
    public class CParameterChunk
    {
        private string m_name;
        private string m_path;
        private string m_category;
        private CParameterChunk m_baseChunk;
        private bool m_bMasterChunk;
        private bool m_bIsCollectionChunk;
        /// <summary>
        /// The three collection arrays are parallel, with entry i of each describing one item type;
        /// they stay null unless the chunk is a collection.
        /// </summary>
        private CParameterChunk[] m_collectionItemTypes;
        private string[] m_collectionItemNames;
        private string[] m_collectionItemIds;
        private int m_collectionNumberOfItems;

        /// <summary>
        /// Read by chunks that use this one as a template, to decide whether its groups' ids and
        /// names get the tag's prefix.
        /// </summary>
        public bool AppendDotToId
        {
            get { return m_bAppendDotToItemId; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        public bool IsMasterChunk
        {
            get { return m_bMasterChunk; }
        }

        [Category("Collection")]
        public bool IsCollectionChunk
        {
            get { return m_bIsCollectionChunk; }
        }

        [Category("Collection")]
        public CParameterChunk CollectionItemType
        {
            // Returns only the first item type; like the two getters below it, this needs a
            // collection chunk, since the arrays are null otherwise.
            get { return m_collectionItemTypes[0]; }
        }

        [Category("Collection")]
        public string CollectionItemName
        {
            get { return m_collectionItemNames[0]; }
        }

        [Category("Collection")]
        public string CollectionItemId
        {
            get { return m_collectionItemIds[0]; }
        }

        [Category("Collection")]
        public int CollectionNumberOfItems
        {
            get { return m_collectionNumberOfItems; }
        }

        public List<CParameter> Parameters
        {
            get { return m_parameters; }
        }

        public List<CParameterGroup> ParameterGroups
        {
            get { return m_parameterGroups; }
        }

        /// <summary>
        /// Looks a parameter up by id or name, with a leading dot stripped, so ".gain" and "gain"
        /// find the same entry. Unknown keys and empty strings land in the catch and return null.
        /// </summary>
        public CParameter GetParameter(string key)
        {
            try
            {
                if (key[0] == '.')
                {
                    return m_parametersDict[key.Substring(1)];	// remove the '.'
                }
                return m_parametersDict[key];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An empty key returns the last group added. For a master chunk or a plain named chunk
        /// that is the default group built at the end of the constructor; for a collection chunk it
        /// is the last item group. Any other missing key gives null.
        /// </summary>
        public CParameterGroup GetParameterGroup(string key)
        {
            try
            {
                if (key == "")
                {
                    return m_parameterGroups[m_parameterGroups.Count - 1];
                }
                return m_groupDict[key];
            }
            catch (Exception)
            {
                return null;
            }
        }

        private List<CParameter> m_parameters = new List<CParameter>();
        private List<CParameterGroup> m_parameterGroups = new List<CParameterGroup>();
        /// <summary>
        /// Each parameter sits here under at least two keys (id and name, plus more for tag
        /// copies), so the key count exceeds the list count.
        /// </summary>
        private Dictionary<string, CParameter> m_parametersDict = new Dictionary<string, CParameter>();
        private Dictionary<string, CParameterGroup> m_groupDict = new Dictionary<string, CParameterGroup>();

        /// <summary>
        /// Stays true unless a collection node sets appendDotToItemId to false.
        /// </summary>
        bool m_bAppendDotToItemId = true;

        public CParameterChunk(CParameterMetadata metadata, System.Xml.XmlNode node)
        {
            int parameterIndex = 0;
            // A node without a name attribute is the master chunk; its "easy" group is inserted
            // first so it comes before every tag group.
            if (node.Attributes["name"] == null)
            {
                m_name = "Master";
                m_path = "";
                m_bMasterChunk = true;
                // Insert the "Easy" parameter group.
                CParameterGroup masterGroup = new CParameterGroup("easy", "Easy Parameters", 0, null);
                m_parameterGroups.Add(masterGroup);
                m_groupDict.Add("easy", masterGroup);
                // The group is registered under both "easy" and its display name.
                m_groupDict.Add(masterGroup.Name, masterGroup);
            }
            else
            {
                m_name = node.Attributes["name"].Value;
                if (node.Attributes["path"] != null)
                {
                    m_path = node.Attributes["path"].Value;
                }
                else
                {
                    m_path = "";
                }
            }

            // Inherited parameters are copied first, so they take list positions from 0 and
            // parameterIndex counts them. Dictionary.Add throws on a repeated key, so ids and
            // names must be unique within the chunk, and a parameter's id must differ from its
            // name.
            string inherits = (node.Attributes["base"] != null) ? node.Attributes["base"].Value : null;
            if (inherits != null)
            {
                m_baseChunk = metadata.GetChunk(inherits);
                for (int i = 0; i < m_baseChunk.Parameters.Count; ++i)
                {
                    CParameter parameter = new CParameter(m_baseChunk.Parameters[i], this);
                    m_parameters.Add(parameter);
                    m_parametersDict.Add(parameter.Id, parameter);
                    m_parametersDict.Add(parameter.Name, parameter);
                    parameterIndex++;
                }
            }

            if (node.Attributes["category"] != null)
            {
                m_category = node.Attributes["category"].Value;
            }

            // A collection node must carry itemType, itemName, itemId and numberOfItems; the first
            // three are comma-separated lists read in step, and numberOfItems must parse as an
            // integer.
            if (m_category == "Collection")
            {
                string itemTypeString = node.Attributes["itemType"].Value;
                string itemNameString = node.Attributes["itemName"].Value;
                string itemIdString = node.Attributes["itemId"].Value;
                string[] itemTypes = itemTypeString.Split(',');
                string[] itemNames = itemNameString.Split(',');
                string[] itemIds = itemIdString.Split(',');

                m_bIsCollectionChunk = true;
                m_collectionItemIds = itemIds;
                m_collectionItemNames = itemNames;
                m_collectionItemTypes = new CParameterChunk[itemTypes.Length];
                for (int itemTypeIndex = 0; itemTypeIndex < itemTypes.Length; ++itemTypeIndex)
                    m_collectionItemTypes[itemTypeIndex] = metadata.GetChunk(itemTypes[itemTypeIndex]);
                m_collectionNumberOfItems = int.Parse(node.Attributes["numberOfItems"].Value);

                if (node.Attributes["appendDotToItemId"] != null)
                {
                    m_bAppendDotToItemId = bool.Parse(node.Attributes["appendDotToItemId"].Value);
                }
            }
            else if (m_name == "Insert FX")
            {
                // This is a hack since insert FX has the same information as a multi-instance collection but doesn't use
                // the "Collection" category.
                string itemTypeString = "Vocoder,Compressor,Echo,Reverb,Chorus,Phaser,Ensemble,LoFi,Distortion,FilterBank,EQ,Tremolo";
                string itemNameString = "Vocoder %d,Compressor %d,Echo %d,Reverb %d,Chorus %d,Phaser %d,Ensemble %d,LoFi %d,Distortion %d,FilterBank %d,EQ %d,Tremolo %d";
                string itemIdString = "vo%d,cm%d,ec%d,rv%d,ch%d,ph%d,en%d,lf%d,dt%d,fb%d,eq%d,tr%d";
                string[] itemTypes = itemTypeString.Split(',');
                string[] itemNames = itemNameString.Split(',');
                string[] itemIds = itemIdString.Split(',');

                m_bIsCollectionChunk = true;
                m_collectionItemIds = itemIds;
                m_collectionItemNames = itemNames;
                m_collectionItemTypes = new CParameterChunk[itemTypes.Length];
                for (int itemTypeIndex = 0; itemTypeIndex < itemTypes.Length; ++itemTypeIndex)
                    m_collectionItemTypes[itemTypeIndex] = metadata.GetChunk(itemTypes[itemTypeIndex]);
                // Insert FX counts as a single instance of each of its twelve item types.
                m_collectionNumberOfItems = 1;
                m_bAppendDotToItemId = true;
            }

            // Every child node is cast to XmlElement, so the node may contain only elements.
            foreach (System.Xml.XmlElement parameterGroupNode in node.ChildNodes)
            {
                string key = "";
                string name = "";
                string keyNoDot = "";

                try
                {
                    if (parameterGroupNode.Name == "Parameter")
                    {
                        CParameter parameter = new CParameter(parameterGroupNode, this);
                        key = parameter.Id;
                        name = parameter.Name;
                        m_parameters.Add(parameter);
                        m_parametersDict.Add(key, parameter);
                        // we also add a key to access the parameter based on its name.
                        m_parametersDict.Add(name, parameter);
                        // This counts the parameters in the list, inherited ones included, and
                        // later tag groups take it as their FirstParameterIndex.
                        parameterIndex++;
                    }
                    else
                    {
                        // Any other element is a tag group: id prefixes the copied keys, name
                        // prefixes the copied names, and type names the template chunk.
                        string tagId = parameterGroupNode.Attributes["id"].Value;
                        string tagName = parameterGroupNode.Attributes["name"].Value;
                        string parameterGroupType = parameterGroupNode.Attributes["type"].Value;
                        CParameterChunk parameterGroupTemplate = metadata.GetChunk(parameterGroupType);

                        // The group starts at the current parameterIndex because the template's
                        // parameters are appended right after this point.
                        CParameterGroup tagGroup = new CParameterGroup(tagId, tagName, parameterIndex, parameterGroupTemplate);

                        m_parameterGroups.Add(tagGroup);
                        m_groupDict.Add(tagGroup.Id, tagGroup);
                        // The name is added only when it differs from the id, since the same key
                        // would otherwise be added twice.
                        if (tagGroup.Name != tagGroup.Id)
                            m_groupDict.Add(tagGroup.Name, tagGroup);

                        // copy the template's parameter groups into this chunk so that we can find parameters
                        // with them in the editor.
                        foreach (CParameterGroup nestedGroup in parameterGroupTemplate.ParameterGroups)
                        {
                            // The template's default group has an empty id and is skipped.
                            // Example: tag id "t1" and nested id "band" give "t1.band", also
                            // reachable as "t1band", starting at parameterIndex plus the nested
                            // group's own offset; if the template's AppendDotToId is false, the id
                            // stays "band".
                            if (nestedGroup.Id != "")
                            {
                                string nestedId = (parameterGroupTemplate.m_bAppendDotToItemId ? tagId + "." : "") + nestedGroup.Id;
                                string nestedName = (parameterGroupTemplate.m_bAppendDotToItemId ? tagName + "." : "") + nestedGroup.Name;
                                string nestedIdNoDot = nestedId.Replace(".", "");
                                CParameterGroup nestedTagGroup = new CParameterGroup(nestedId, nestedName, parameterIndex + nestedGroup.FirstParameterIndex, nestedGroup.Chunk);
                                m_parameterGroups.Add(nestedTagGroup);
                                m_groupDict.Add(nestedId, nestedTagGroup);
                                // Without a prefix, names can repeat across tags, so only the
                                // first group under a name is kept.
                                if (!m_groupDict.ContainsKey(nestedTagGroup.Name))
                                    m_groupDict.Add(nestedTagGroup.Name, nestedTagGroup);
                                if (nestedIdNoDot != nestedId)
                                    m_groupDict.Add(nestedIdNoDot, nestedTagGroup);
                            }
                        }

                        for (int i = 0; i < parameterGroupTemplate.Parameters.Count; ++i)
                        {
                            // Example: tag id "t1" and template parameter "gain" give key
                            // "t1.gain" and dotless key "t1gain", and the name is the tag name, a
                            // colon, then the template parameter's name.
                            key = tagId + "." + parameterGroupTemplate.Parameters[i].Id;
                            keyNoDot = key.Replace(".", "");
                            // The copy takes its fields one by one from the template's parameter
                            // at index i.
                            CParameter tagParameter = new CParameter(parameterGroupTemplate);
                            tagParameter.Id = key;
                            tagParameter.Name = tagName + ":" + parameterGroupTemplate.Parameters[i].Name;
                            tagParameter.TextType = parameterGroupTemplate.Parameters[i].TextType;
                            tagParameter.ValueList = parameterGroupTemplate.Parameters[i].ValueList;
                            tagParameter.DefaultValue = parameterGroupTemplate.Parameters[i].DefaultValue;
                            tagParameter.TextLength = parameterGroupTemplate.Parameters[i].TextLength;
                            tagParameter.Type = parameterGroupTemplate.Parameters[i].Type;
                            tagParameter.TextLength = parameterGroupTemplate.Parameters[i].TextLength;

                            m_parameters.Add(tagParameter);
                            m_parametersDict.Add(key, tagParameter);
                            // we also add a key to access the parameter based on its name.
                            m_parametersDict.Add(tagParameter.Name, tagParameter);

                            // Parameters from templates named "Main Dialog" or "Global Parameters"
                            // can also be found by their bare template id, without the tag prefix.
                            bool bIsMainDialog = (parameterGroupTemplate.Name == "Main Dialog");
                            bool bIsGlobalParameters = (parameterGroupTemplate.Name == "Global Parameters");
                            if (bIsMainDialog | bIsGlobalParameters)
                            {
                                m_parametersDict.Add(parameterGroupTemplate.Parameters[i].Id, tagParameter);
                            }

                            if (keyNoDot != key)
                            {
                                m_parametersDict.Add(keyNoDot.Replace(".", ""), tagParameter);
                            }
                            // Counting the copies keeps the first indices of later groups in line
                            // with list positions.
                            parameterIndex++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // The default group has an empty id and starts at 0, spanning the whole chunk; only
            // the master chunk registers it in the dictionary, under "" and "Master".
            if (m_bMasterChunk)
            {
                CParameterGroup def = new CParameterGroup("", "Master", 0, this);
                m_parameterGroups.Add(def);
                m_groupDict.Add("", def);
                m_groupDict.Add(def.Name, def);
            }
            else
            {
                CParameterGroup def = new CParameterGroup("", m_name, 0, this);
                m_parameterGroups.Add(def);

                // For collections, one group per item type stands for its first instance, with
                // "%d" in the id and name replaced by "1"; these groups go into the list only.
                if (m_bIsCollectionChunk)
                {
                    // add the parameter groups for each item in the collection.
                    for (int i = 0; i < m_collectionItemTypes.Length; ++i)
                    {
                        string itemId = m_collectionItemIds[i].Replace("%d", "1");
                        string name = m_collectionItemNames[i].Replace("%d", "1");
                        CParameterGroup group = new CParameterGroup(itemId, name, 0, m_collectionItemTypes[i]);
                        m_parameterGroups.Add(group);
                    }
                }
            }
        }

        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// Writes only the name and path attributes, followed by every parameter in the list,
        /// inherited and tag-copied ones included.
        /// </summary>
        public void Save(System.Xml.XmlElement parentElement)
        {
            System.Xml.XmlElement xml = parentElement.OwnerDocument.CreateElement("ParameterChunk");
            xml.SetAttribute("name", m_name);
            xml.SetAttribute("path", m_path);

            parentElement.AppendChild(xml);

            for (int i = 0; i < m_parameters.Count; ++i)
            {
                m_parameters[i].Save(xml);
            }
        }
    }
}
