/*
 * Turns XML text into a list of introduction entries, one per Subject element. Each subject's name
 * attribute is normalized by the nested IntroduceNames and mapped to a numeric type id, which is
 * used as both Id and TypeId. The data attributes of its Contents/Content children are joined into
 * the entry's content before the entry is wrapped in OMIntroduceMetaData.
 */
using System.Collections.Generic;
using System.Xml;

namespace VLabPlatform
{
    internal sealed class OldIntroduceHelper
    {
        public static List<IntroduceMetaData> ParseToIntroduct(string xmlContent)
        {
            // Null or empty input returns null, not an empty list.
            if (string.IsNullOrEmpty(xmlContent))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver keeps LoadXml from fetching any external DTD or entity that
            // the text references.
            doc.XmlResolver = null;
            doc.LoadXml(xmlContent);
            // GetElementsByTagName matches Subject elements at any depth, not only direct children
            // of the root.
            XmlNodeList nodeList = doc.GetElementsByTagName("Subject");
            if (nodeList == null)
            {
                return null;
            }

            List<IntroduceMetaData> metaDataList = new List<IntroduceMetaData>();
            foreach (var item in nodeList)
            {
                XmlNode subject = item as XmlNode;
                string subjectName = IntroduceNames.CorrectName(subject.Attributes["name"].Value);
                int typeId = IntroduceNames.MappingToTypeID(subjectName);

                OMIntroduceMeta metaContent = new OMIntroduceMeta()
                {
                    Id = typeId,
                    Name = subjectName,
                    TypeId = typeId,
                };

                if (subject.HasChildNodes)
                {
                    // The path is relative to the subject, so only Content elements under a direct
                    // Contents child are read. Their data values are joined in document order with
                    // no separator.
                    XmlNodeList contents = subject.SelectNodes("Contents/Content");
                    if (contents != null)
                    {
                        string strContent = string.Empty;
                        foreach (var content in contents)
                        {
                            XmlNode node = content as XmlNode;
                            strContent += node.Attributes["data"].Value;
                        }
                        metaContent.Content = strContent;
                    }
                }
                metaDataList.Add(new OMIntroduceMetaData(metaContent));
            }
            return metaDataList;
        }

        private sealed class IntroduceNames
        {
            public const string STRUCTURE = "结构特征";
            public const string CLASSIFICATION = "分类";
            public const string SPECIFICATION = "常用规格";
            public const string PURPOSE = "主要用途";
            public const string ATTENTION = "注意事项";
            public const string PRINCIPLE = "工作原理";
            
            /// <summary>
            /// Folds two alternate spellings into the PURPOSE and STRUCTURE names so they map to
            /// the same type id; any other name passes through unchanged.
            /// </summary>
            public static string CorrectName(string name)
            {
                if (name == "作用")
                {
                    name = PURPOSE;
                }
                else if (name == "结构")
                {
                    name = STRUCTURE;
                }
                return name;
            }

            /// <summary>
            /// Returns 1 to 6 for the six known names in declaration order; for example, PRINCIPLE
            /// gives 6. Any unknown name gives 0.
            /// </summary>
            public static int MappingToTypeID(string name)
            {
                int typeID = 0;
                switch (name)
                {
                    case STRUCTURE:
                        typeID = 1;
                        break;
                    case CLASSIFICATION:
                        typeID = 2;
                        break;
                    case SPECIFICATION:
                        typeID = 3;
                        break;
                    case PURPOSE:
                        typeID = 4;
                        break;
                    case ATTENTION:
                        typeID = 5;
                        break;
                    case PRINCIPLE:
                        typeID = 6;
                        break;
                    default:
                        break;
                }
                return typeID;
            }
        }
    }
}
