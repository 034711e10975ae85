/*
 * Abstract base that holds a person's identity and contact data in protected fields. Each field is
 * exposed through a plain get/set property with no validation. The class adds two ways to build a
 * display name from surname and name, a ToString that gives just the name, and a CompareTo that
 * orders people by name. Nothing here touches the database; subclasses inherit the fields along
 * with CliBaseNET.
 */
using System;

using CliBase;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    public abstract class Person : CliBaseNET
    {
        /// <summary>
        /// Names start as empty strings so the name builders and CompareTo work on a fresh object.
        /// They fail only if a setter later stores null.
        /// </summary>
        protected string _apelido = "";
        protected string _nome = "";
        /// <summary>
        /// A new person starts active and not suspended, and nothing in this class changes these
        /// flags.
        /// </summary>
        protected bool _activo = true;
        protected bool _is_suspended = false;

        // personal details
        protected DateTime _data_nascimento;
        protected SEX _sexo;
        protected string _filiacao_pai;
        protected string _filiacao_mae;
        protected string _natural;
        protected string _localidade;
        protected string _cod_distrito;
        protected string _cod_provincia;
        protected string _nacionalidade;
        protected ESTADO_CIVIL _estado_civil;
        protected DOCUMENTO_IDENTIFICACAO _edoc;
        protected string _ndoc;
        protected string _arquivo;
        /// <summary>
        /// Like _data_nascimento, this stays at DateTime.MinValue until it is assigned, because no
        /// default is given.
        /// </summary>
        protected DateTime _data_emissao;
        protected string _cellular;
        protected string _fixo;
        protected string _email;

        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public string Apelido
        {
            get { return _apelido; }
            set { _apelido = value; }
        }

        /// <summary>
        /// Surname in upper case, then a space, then the name: surname "Silva" and name "Ana" give
        /// "SILVA Ana". ToUpper uses the current culture, and a null surname throws here.
        /// </summary>
        public string NomeCompleto { get { return _apelido.ToUpper() + " " + _nome; } }

        /// <summary>
        /// Builds the same text as NomeCompleto but returns an empty string when that fails, for
        /// example after Apelido was set to null.
        /// </summary>
        public string Nome_Completo()
        {
            try
            {
                return _apelido.ToUpper() + " " + _nome;
            }
            catch
            {
                return "";
            }
        }

        public DateTime DataNascimento
        {
            get { return _data_nascimento; }
            set { _data_nascimento = value; }
        }

        public SEX Sexo
        {
            get { return _sexo; }
            set { _sexo = value; }
        }

        public string Filiacao_Pai
        {
            get { return _filiacao_pai; }
            set { _filiacao_pai = value; }
        }

        public string Filiacao_Mae
        {
            get { return _filiacao_mae; }
            set { _filiacao_mae = value; }
        }

        public string Natural
        {
            get { return _natural; }
            set { _natural = value; }
        }

        public string Localidade
        {
            get { return _localidade; }
            set { _localidade = value; }
        }

        public string Distrito
        {
            get { return _cod_distrito; }
            set { _cod_distrito = value; }
        }

        public string Provincia
        {
            get { return _cod_provincia; }
            set { _cod_provincia = value; }
        }

        public string Nacionalidade
        {
            get { return _nacionalidade; }
            set { _nacionalidade = value; }
        }

        public ESTADO_CIVIL EstadoCivil
        {
            get { return _estado_civil; }
            set { _estado_civil = value; }
        }

        public DOCUMENTO_IDENTIFICACAO DocumentoIdentificacao
        {
            get { return _edoc; }
            set { _edoc = value; }
        }

        public string NoDocumento
        {
            get { return _ndoc; }
            set { _ndoc = value; }
        }

        public string Arquivo
        {
            get { return _arquivo; }
            set { _arquivo = value; }
        }

        public DateTime DataEmissao
        {
            get { return _data_emissao; }
            set { _data_emissao = value; }
        }

        public string Cellular
        {
            get { return _cellular; }
            set { _cellular = value; }
        }

        public string Fixo
        {
            get { return _fixo; }
            set { _fixo = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public override string ToString()
        {
            return _nome;
        }

        /// <summary>
        /// Orders by Nome only, using culture-aware string comparison, so two people with the same
        /// name compare as 0 whatever their surnames. Any argument that is not a Person, null
        /// included, raises ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Person)
            {
                Person other = (Person)obj;
                return this._nome.CompareTo(other.Nome);
            }
            throw new ArgumentException("Object is not a Person.");
        }
    }
}
