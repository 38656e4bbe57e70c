using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;


using CoreLibrary.Core.DataAccess;

namespace CoreLibrary.Core.General
{
    /// <summary>
    /// Esta clase nos permite obtener un objeto del tipo ICoreModule
    /// mediante el identificador del modulo, ej: USUARIOS
    /// Directamente devuelve una instanciacion de la clase padre
    /// para acceder desde afuera sin saber el tipo real de clase
    /// Tambien puedo usar valores crudos permitiendo acceder a atributos
    /// Por ej: ExceptionPath
    /// 
    /// Registry: 
    /// Console.WriteLine("APP PATH: " + Registry.GetInstance().ApplicationPath);
    /// </summary>
    public class Registry
    {
        //Esta es la unica instancia de la clase registry en la aplicacion
        //es el singleton pattern

        private static Registry registry;

        private static readonly object instanceLock = new object();

        //Session es un hasthable de valores primitivos o bytearrays

        private Hashtable session;

        //Aqui guardo Assemblys,POJO y cualquier objeto de tipo referencia

        private Hashtable htValues;


        /// <summary>
        /// Two stores: session holds plain attributes and connections; htValues holds CoreClass and
        /// CoreAssembly entries sharing one key space.
        /// </summary>
        public Registry()
        {
            this.session = new Hashtable(10, 0.3f);
            this.htValues = new Hashtable(10, .3f);
        }


        /// <summary>
        /// Lazy singleton; the lock lets only the first caller build and init the instance.
        /// </summary>
        public static Registry GetInstance()
        {
            lock (instanceLock)
            {
                if (registry == null)
                {
                    registry = new Registry();
                    registry.Init();
                }
            }
            return registry;
        }

        //Obtiene la direction del directorio raiz de la aplicacion, inicialmente el directorio donde se encuentran los dll
        public void Init()
        {
            try
            {
                // CodeBase is a URI, so GetDirectoryName leaves a "file:\" prefix (Windows) or a
                // "file:" one (Mono) that the next line strips.
                string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                path = path.Replace("file:\\", "").Replace("file:", "");
                this.SetAttribute("APPLICATIONPATH", path);
                try
                {
                    // If the ExceptionsPath setting is missing, the null Equals throws and the
                    // catch falls back to the application path.
                    if (!System.Configuration.ConfigurationManager.AppSettings["ExceptionsPath"].Equals(String.Empty))
                    {
                        DirectoryInfo df = new DirectoryInfo(System.Configuration.ConfigurationManager.AppSettings["ExceptionsPath"]);
                        if (!df.Exists) df.Create();
                        this.SetAttribute("EXCEPTIONSPATH", df.FullName.Replace("file:\\", ""));
                    }
                }
                catch (Exception e)
                {
                    this.SetAttribute("EXCEPTIONSPATH", path);
                }
            }
            catch (Exception e)
            {
                return;
            }
        }
        /// <summary>
        /// Adds or overwrites; keys are compared by Hashtable equality.
        /// </summary>
        public void SetAttribute(object key, Object _value)
        {
            if (session.ContainsKey(key))
                session[key] = _value;
            else
                session.Add(key, _value);
        }

        public void RemoveAttribute(object key)
        {
            if (session.ContainsKey(key))
                session.Remove(key);
        }


        public object GetAttribute(object key)
        {
            object _ret = null;
            if (session.ContainsKey(key))
                _ret = session[key];
            return _ret;
        }

        /// <summary>
        /// Missing key gives "", so callers cannot tell missing from an empty value; a stored null
        /// throws.
        /// </summary>
        public string GetAttributeAsString(object key)
        {
            string _ret = "";
            if (session.ContainsKey(key))
                _ret = session[key].ToString();
            return _ret;
        }

        /// <summary>
        /// Missing key gives -1.
        /// </summary>
        public int GetAttributeAsInt(object key)
        {
            int _ret = -1;
            if (session.ContainsKey(key))
                _ret = Convert.ToInt32(session[key]);
            return _ret;
        }


        /// <summary>
        /// Replaces any connection stored under connName, closing the old one first and ignoring
        /// any failure while closing it. Throws if a new connection cannot be made.
        /// </summary>
        public void SetConnection(string connName, string connStr)
        {
            try
            {

                if (session.ContainsKey(connName))
                {
                    try
                    {
                        SqlConnection conn = (SqlConnection)session[connName];
                        conn.Close();
                    }
                    catch { }


                    session.Remove(connName);
                }

                SqlConnection cnn = Connection.GetConnectionFromConnStr(connStr);

                if (cnn != null)
                {
                    SetAttribute(connName, cnn);
                }
                else
                {
                    throw new Exception("The connection string " + connName + " is not valid: " + connStr);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public string ApplicationPath { get { return this.GetAttributeAsString("APPLICATIONPATH"); } }
        public string ExceptionPath { get { return this.GetAttributeAsString("EXCEPTIONSPATH"); } }

        /// <summary>
        /// Created on first access and stored, so later calls share the same DataSet.
        /// </summary>
        public DataSet dsSupportTable
        {
            get
            {
                object set = this.GetAttribute("SUPPORTDATATABLES");
                if (set == null)
                {
                    DataSet ret = new DataSet("SUPPORTDATATABLES");
                    this.SetAttribute("SUPPORTDATATABLES", ret);
                    return ret;
                }
                else return (DataSet)set;
            }
        }

        /// <summary>
        /// Requires the key to be registered already; throws if absent or if the instance is not an
        /// ICoreModule. A null instance throws NullReferenceException while building the message.
        /// </summary>
        public ICoreModule GetModule(string key)
        {
            Object tr = GetValue(key);

            ICoreModule icm = null;

            if (tr is ICoreModule)
                icm = tr as ICoreModule;
            else
                throw new Exception("Registry.GetModule:: la clase con identificador '" + key + "' no es de tipo ICoreModule.. Tipo de la clase:" + tr.GetType().FullName);

            return icm;
        }

        public ICoreModule GetModule(string key, string assembly)
        {
            Object tr = GetValue(key, assembly);

            ICoreModule icm = null;

            if (tr is ICoreModule)
                icm = tr as ICoreModule;
            else
                throw new Exception("Registry.GetModule:: la clase con identificador '" + key + "' no es de tipo ICoreModule.. Tipo de la clase:" + tr.GetType().FullName);

            return icm;
        }
        public ICoreModule GetModule(string key, string assembly, string className)
        {
            Object tr = GetValue(key, assembly, className);

            ICoreModule icm = null;

            if (tr is ICoreModule)
                icm = tr as ICoreModule;
            else
                throw new Exception("Registry.GetModule:: la clase con identificador '" + key + "' no es de tipo ICoreModule.. Tipo de la clase:" + tr.GetType().FullName);

            return icm;
        }

        /// <summary>
        /// Obtiene la clase empaquetada en el key, si no existe la clase la carga de la ruta dada, si es que existe, en caso
        /// de existir la clase en memoria y no se le asigna un AssemblyPath no carga
        /// </summary>
        /// <param name="key">No Null</param>      
        /// <param name="assembly">puede ser String.Empty</param>
        /// <returns>Value of class or null</returns>
        public Object GetValue(string key, string assembly, string className)
        {
            try
            {
                CoreClass coClass = null;
                if (htValues.ContainsKey(key))
                {
                    coClass = (CoreClass)htValues[key];
                    if (coClass.Value == null)
                        coClass.Value = CreateInstance(coClass, assembly);
                }
                else
                {
                    coClass = new CoreClass();
                    coClass.Assembly = assembly;
                    coClass.Class = className;
                    coClass.Key = key;
                    coClass.Value = CreateInstance(coClass, assembly);
                    htValues.Add(key, coClass);
                }
                return coClass.Value;
            }
            catch (Exception e)
            {
                throw new Exception("Registry.GetValue:: Clase no encontrada --> key ='" + key + "', Exc: " + e.Message);
            }
        }
        /// <summary>
        /// Obtiene la clase empaquetada en el key, si no existe la clase la carga de la ruta dada, si es que existe, en caso
        /// de existir la clase en memoria y no se le asigna un AssemblyPath no carga
        /// </summary>
        /// <param name="key">No Null</param>      
        /// <param name="assembly">puede ser String.Empty</param>
        /// <returns>Value of class or null</returns>
        public Object GetValue(string key, string assembly)
        {
            CoreClass coClass = null;
            if (htValues.ContainsKey(key))
            {
                coClass = (CoreClass)htValues[key];
                if (coClass.Value == null)
                    coClass.Value = CreateInstance(coClass, assembly);
            }
            else
            {
                coClass = new CoreClass();
                coClass.Assembly = assembly;
                coClass.Class = key;
                coClass.Key = key;
                coClass.Value = CreateInstance(coClass, assembly);
                htValues.Add(key, coClass);
            }
            return coClass.Value;
        }
        /// <summary>
        /// Obtiene la clase empaquetada en el key, esta clase debe estar registrada de lo contrario se
        /// lanza una excepcion
        /// </summary>
        /// <param name="key">No Null</param>      
        /// <returns>Value of class or null</returns>		
        public Object GetValue(string key)
        {
            CoreClass coClass = null;
            if (htValues.ContainsKey(key))
            {
                coClass = (CoreClass)htValues[key];
                if (coClass.Value == null)
                    coClass.Value = CreateInstance(coClass);
            }
            else
            {
                throw new Exception("Registry.GetValue:: Clase no encontrada --> key ='" + key + "'");
            }
            return coClass.Value;
        }
        /// <summary>
        /// Instancia la clase que se especifica en el CoreClass de la libreria Core.dll
        /// </summary>
        /// <param name="coreClass"></param>
        /// <returns>null or instance</returns>
        public Object CreateInstance(CoreClass coreClass)
        {
            Object obj = this.LoadClass(coreClass.Class, Assembly.GetExecutingAssembly());
            return obj;
        }
        /// <summary>
        /// Instancia la clase que se especifica en el CoreClass de la libreria pathAssembly
        /// </summary>
        /// <param name="coreClass"></param>
        /// <param name="pathAssembly">Puede ser parte del primero o de uno diferente</param>
        /// <returns>null or instance</returns>
        public Object CreateInstance(CoreClass coreClass, string pathAssembly)
        {
            Object obj = null;
            try
            {
                CoreAssembly coAssembly = null;
                if (htValues.ContainsKey(pathAssembly))
                {
                    coAssembly = (CoreAssembly)htValues[pathAssembly];
                    if (coAssembly.Assembly == null)
                        coAssembly.Assembly = LoadLibrary(coAssembly.Path);
                }
                else
                {
                    coAssembly = new CoreAssembly();
                    coAssembly.Path = pathAssembly;
                    coAssembly.Assembly = LoadLibrary(pathAssembly);
                    htValues.Add(pathAssembly, coAssembly);
                }
                obj = LoadClass(coreClass.Class, coAssembly.Assembly);
            }
            catch (Exception e)
            {
                throw new Exception("Registry.CreateInstance:: Error al instanciar assembly:" + pathAssembly + ", Exc: " + e.Message);
            }
            return obj;
        }

        private Assembly LoadLibrary(string pathAssembly)
        {
            Assembly asm = null;
            try
            {
                // The exact name "CoreLibrary.dll" maps to this assembly, avoiding a second load
                // from disk.
                if (pathAssembly == "CoreLibrary.dll")
                    asm = Assembly.GetExecutingAssembly();
                else
                    asm = Assembly.LoadFrom(GetAttributeAsString("APPLICATIONPATH") + "\\" + pathAssembly.Trim());
            }
            catch (IOException ioe)
            {
                throw new Exception("Registry.LoadLibrary:: Error al instanciar la dll:\"" + pathAssembly + "\" -->>" + ioe.Message);
            }
            return asm;
        }

        /// <summary>
        /// stClass must be the full type name with namespace; an unknown name gives a null type and
        /// Activator throws.
        /// </summary>
        private Object LoadClass(string stClass, Assembly assembly)
        {
            Object obj = null;
            try
            {
                System.Type tipo = assembly.GetType(stClass.Trim());
                obj = Activator.CreateInstance(tipo);
            }
            catch (Exception e)
            {
                String stMsg = "";

                if (!ExistClass(assembly, stClass))
                {
                    stMsg = "-->> La clase no existe en la Dll";
                }
                throw new Exception("Registry.LoadClass:: Error al instanciar la clase:" + stClass + " Assembly: " + assembly.FullName + " " + stMsg + "-->>" + e.Message);
            }
            return obj;
        }

        /// <summary>
        /// Used only to improve the error text; GetTypes can itself throw on assemblies with
        /// unloadable types.
        /// </summary>
        private bool ExistClass(Assembly assembly, String className)
        {
            bool retorno = false;
            Type[] tipos = assembly.GetTypes();
            foreach (Type tp in tipos)
            {
                if (tp.FullName == className)
                {
                    retorno = true;
                }
            }
            return retorno;
        }
    }
}
