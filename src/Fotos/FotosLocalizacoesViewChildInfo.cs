/*
 * Carries one read-only photo-location row: its code, description, service flags, maximum height,
 * width and size, and the repeat and required flags. Instances come only from Get, which builds
 * one from the current row of a SafeDataReader that must already be positioned on a row. After
 * loading, only the required flag can change, through SetarFotoObrigatoria.
 */
using System;
using Csla;
using Csla.Data;
using System.ComponentModel;
using SIVPP.Library.Inspecoes;
using System.Windows;

namespace SIVPP.Library.Fotos
{
    [Serializable()]
    public class FotosLocalizacoesViewChildInfo : ReadOnlyBase<FotosLocalizacoesViewChildInfo>
    {
        #region Identifiers
        public const string FEX = "FEX";
        #endregion

        #region Business Methods

        private string _codigo = string.Empty;
        private string _descricao = string.Empty;
        private bool _civ = false;
        private bool _cipp = false;
        private int _alturaMaxima = 0;
        private int _larguraMaxima = 0;
        private int _tamanhoMaximo = 0;
        private bool _repeteFoto = false;
        private bool _fotoObrigatoria = false;

        [DataObjectField(true, false)]
        public string Codigo
        {
            get { return _codigo; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        public bool CIV
        {
            get { return _civ; }
        }

        public bool CIPP
        {
            get { return _cipp; }
        }

        public int AlturaMaxima
        {
            get { return _alturaMaxima; }
        }

        public int LarguraMaxima
        {
            get { return _larguraMaxima; }
        }

        public int TamanhoMaximo
        {
            get { return _tamanhoMaximo; }
        }

        public bool RepeteFoto
        {
            get { return _repeteFoto; }
        }

        public bool FotoObrigatoria
        {
            get { return _fotoObrigatoria; }
        }
        #endregion

        /// <summary>
        /// CSLA read-only objects base identity and equality on this value, so two rows with the
        /// same Codigo count as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _codigo;
        }

        #region Factory Methods

        internal static FotosLocalizacoesViewChildInfo Get(
            SafeDataReader dr)
        {
            return new FotosLocalizacoesViewChildInfo(dr);
        }

        private FotosLocalizacoesViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);

            // Child properties
            FetchChildren(dr);
        }

        /// <summary>
        /// Any read failure, such as a missing column or a type mismatch, is rethrown as
        /// DataReaderException wrapping the original. The constructor then fails, so no object is
        /// returned.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Value properties
            try
            {
                _codigo = dr.GetString("Codigo");
                _descricao = dr.GetString("Descricao");
                _civ = dr.GetBoolean("CIV");
                _cipp = dr.GetBoolean("CIPP");
                _alturaMaxima = dr.GetInt32("AlturaMaxima");
                _larguraMaxima = dr.GetInt32("LarguraMaxima");
                _tamanhoMaximo = dr.GetInt32("TamanhoMaximo");
                _repeteFoto = dr.GetBoolean("RepeteFoto");
                _fotoObrigatoria = dr.GetBoolean("FotoObrigatoria");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        /// <summary>
        /// Changes the flag in place after loading, without raising any change notification.
        /// </summary>
        public void SetarFotoObrigatoria(bool value)
        {
            this._fotoObrigatoria = value;
        }
    }
}
