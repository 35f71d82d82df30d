/*
 * Builds, once per process, a dictionary of every compound in SFADatabase.sqlite next to the
 * executing assembly, keyed by CAS registry number. GetSingleton fills a local instance under a
 * lock and publishes it only after the loop completes. An exception, such as Dictionary.Add
 * throwing on a repeated CAS number, therefore leaves _proxy null, and the next call tries again.
 * A missing or unready database yields an empty dictionary that is still cached.
 */
using System.Collections.Generic;
using SFAStreamCommon;
using System.Reflection;
using System.IO;


namespace CalriZa
{
    public class SFACompoundsProxy
    {
        // singleton management
        private static readonly object _locker = new object();
        private static string _dbFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + @"SFADatabase.sqlite";
        private static SFACompoundsProxy _proxy = null;
        public Dictionary<string, SFAStreamCompound> Compounds;

        private SFACompoundsProxy()
        {
            // instantiate 

            Compounds = new Dictionary<string, SFAStreamCompound>();
        }

        public static SFACompoundsProxy GetSingleton()
        {
            lock (_locker)
            {
                if (_proxy == null)
                {
                    // the singleton is kept only once it is filled
                    SFACompoundsProxy lProxy = new SFACompoundsProxy();

                    SFACompoundsDatabase aDatabase = new SFACompoundsDatabase(_dbFileName);

                    List<long> listOfID = aDatabase.SearchAllCompoundIDs();

                    for (int ii = 0; ii < listOfID.Count; ii++)
                    {
                        SFAStreamCompound sfaCompound = aDatabase.ReadCompoundProperties(listOfID[ii]);
                        lProxy.Compounds.Add(sfaCompound.CASRegistryNumber, sfaCompound);
                    }

                    _proxy = lProxy;
                }

                return _proxy;
            }
        }
    }
}
