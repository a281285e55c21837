/*
 * Stores one document as raw bytes together with its content type, a key, a language and
 * descriptions in two languages. The class only carries data and has no behaviour of its own.
 */
namespace Telvibex.Datamodel.Common
{
    /// <summary>Document with some content</summary>
    public class Document : ObjBase
    {

        #region Enumerations
        /// <summary>
        /// The explicit values fix each member's number, so casting the int 20 gives ImagePng.
        /// Renumbering a member would change how existing numbers map.
        /// </summary>
        public enum ETypeOfDocumentContent
        {
            RtfText = 10,
            ImagePng = 20,
            Pdf = 30
        }
        #endregion
        #region Private members

        private byte[] _content;
        private string _description;
        private string _descriptionEn;
        private string _key;
        private string _language;
        /// <summary>
        /// Set independently of Content. Assigning Content does not update it, so callers must keep
        /// the two in step.
        /// </summary>
        private long _sizeOfContent;
        private ETypeOfDocumentContent _typeOfContent;

        #endregion

        #region Constructor

        public Document()
        {

        }

        #endregion

        #region Properties

        public byte[] Content
        {
            get{return _content;}
            set{_content = value;}
        }

        public string Description
        {
            get{return _description;}
            set{_description = value;}
        }

        public string DescriptionEn
        {
            get{return _descriptionEn;}

            set{_descriptionEn = value;}
        }

        public string Key
        {
            get{return _key;}

            set{_key = value;}
        }

        public string Language
        {
            get{return (_language);}

            set{_language = value;}
        }

        public long SizeOfContent
        {
            get { return _sizeOfContent; }
            set { _sizeOfContent = value; }
        }

        public ETypeOfDocumentContent TypeOfContent
        {
            get{return _typeOfContent;}

            set{_typeOfContent = value;}
        }

        #endregion
    }
}
