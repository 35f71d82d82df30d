/*
 * Runs one SQL query against a SQLite file and maps the result rows onto new instances of T by
 * matching column names to writable properties. The calls must come in order: Connect creates the
 * connection object, Open opens it and fills a DataSet with the query, ReadData converts the first
 * table, and Close or Disconnect releases it. Changing Filename disconnects, so Connect and Open
 * are needed again. Changing SQLQuery only closes, so Open alone is enough.
 */
using System;
using System.Collections.Generic;

using System.Reflection;
using System.Data;
using System.Data.SQLite;


namespace CalriZa
{
    public class SFASQLiteConnection<T>
    {
		// properties
		private string _filename;
        private string _sQLQuery;

        private DataSet _dataSet;
		private SQLiteConnection _connection;

        // private methods
        private bool IsAbsolutePath(string path)
        {
            // True for a fully qualified path, or for a drive-letter prefix such as C:\ checked by
            // hand. && binds tighter than ||, so the three character tests form one alternative,
            // and names such as data.sqlite fail both tests.
            return 
                System.IO.Path.IsPathFullyQualified(path) ||
                (path.Length >= 3) &&
                (path[1] == ':') && (path[2] == '\\') &&
                ((path[0] >= 'A' && path[0] <= 'Z') || (path[0] >= 'a' && path[0] <= 'z'));
        }

        private void SetFilename(string value)
        {
            // Drops any connection to the previous file before the name changes.
            Disconnect();

            if (IsAbsolutePath(value))
            {
                _filename = value;
            }
            else
            {
                // Relative names are refused. Disconnect has already run, so after a rejected
                // value the instance is disconnected and still holds the old filename.
                throw new System.Exception("SFASQLiteConnection: the filename of the database shall be the absolute (fullpath) filename.");
            }
        }

        private void SetSQLQuery(string value)
        {
            // Closing discards the DataSet from the previous query.
            Close();

            _sQLQuery = value;
        }
        
        /// <summary>
        /// Only writable properties of exactly string, int, long, double, bool or their nullable
        /// forms are mapped. Other properties, such as arrays, are never set by ReadData.
        /// </summary>
        private IEnumerable<PropertyInfo> GetFilteredPropertyInfos()
        {
            // I want to change the value of properties, so I need PropertyInfo instances

            // filter
            // - writable
            // - and string, int, long, double, bool (or their nullable forms)
            PropertyInfo[] pInfos = typeof(T).GetProperties();
            List<PropertyInfo> selPInfos = new List<PropertyInfo>();

            foreach(PropertyInfo pInfo in pInfos)
            {
                if (pInfo.CanWrite)
                {
                    if (
                        (pInfo.PropertyType == typeof(string)) ||
                        (pInfo.PropertyType == typeof(int)) || (pInfo.PropertyType == typeof(int?)) ||
                        (pInfo.PropertyType == typeof(long)) || (pInfo.PropertyType == typeof(long?)) ||
                        (pInfo.PropertyType == typeof(double)) || (pInfo.PropertyType == typeof(double?)) ||
                        (pInfo.PropertyType == typeof(bool)) || (pInfo.PropertyType == typeof(bool?))
                    )
                    {
                        selPInfos.Add(pInfo);
                    }
                }
            }

            return selPInfos;
        }
        
		// constructor and destructor
        public SFASQLiteConnection(string filename)
		{
			SetFilename(filename);
		}

        // public methods
        
        public void Connect()
        {
            // Only creates the connection object, so Open must follow. A second call keeps the
            // existing object.
            if (_connection == null)
		    {
			    _connection = new SQLiteConnection("Data Source=" + _filename + ";Version=3;");
		    }
        }

        public void Disconnect()
        {
            if (_connection != null)
		    {
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }

			    _connection = null;
		    }
        }

		public void Open()
		{
			// With no connection object, Open returns without error and fills nothing.
			if (_connection != null)
			{
				if (_connection.State != ConnectionState.Closed)
				{
					throw new System.Exception("Connection is already open");
				}

				if (_sQLQuery == null)
				{
					throw new System.Exception("SQL Query is null");
				}

				_connection.Open();

				// If the query or the fill fails, the connection is closed again and the exception
				// is rethrown, so Open can be called again.
				try
				{
					_dataSet = new DataSet();

					SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(_sQLQuery, _connection);
					dataAdapter.Fill(_dataSet);
				}
				catch
				{
					Close();

					throw;
				}
			}
		}
		
		public void Close()
		{
			if ((_connection != null) && (_connection.State != ConnectionState.Closed))
			{
				_dataSet = null;

				_connection.Close();
			}
		}
		
		public List<T> ReadData()
		{
			// Needs a prior successful Open.
			if (_connection.State != ConnectionState.Open)
			{
				throw new System.Exception("Connection is closed");
			}

			List<T> result = new List<T>(); 

			if (_dataSet != null)
			{
				IEnumerable<PropertyInfo> selPInfos = GetFilteredPropertyInfos();

				// Only the first table of the DataSet is read. One T is created per row through
				// Activator.CreateInstance, so T needs a public parameterless constructor.
				foreach (DataRow dataRow in _dataSet.Tables[0].Rows)
				{
					T newT = (T)Activator.CreateInstance(typeof(T));

					foreach(PropertyInfo pInfo in selPInfos)
					{
						DataColumn result_dc = null;

						foreach (DataColumn dc in dataRow.Table.Columns)
						{
							// Column and property names must match exactly, including case. A
							// property with no matching column keeps the value its constructor
							// gave it.
							if (dc.ColumnName == pInfo.Name)
							{
								result_dc = dc;

								break;
							}
						}

						if (result_dc != null)
						{
							// A NULL becomes null for string and nullable properties, and 0, 0.0
							// or false for plain value types.
							if (dataRow[result_dc] is DBNull)
							{
								if ((pInfo.PropertyType == typeof(string)) ||
									(pInfo.PropertyType == typeof(int?)) || (pInfo.PropertyType == typeof(long?)) || (pInfo.PropertyType == typeof(double?)) || (pInfo.PropertyType == typeof(bool?)))
								{
									pInfo.SetValue(newT, null, null);
								}
								else if ((pInfo.PropertyType == typeof(int)) || (pInfo.PropertyType == typeof(long)) )
								{
									pInfo.SetValue(newT, 0, null);
								}
								else if (pInfo.PropertyType == typeof(double))
								{
									pInfo.SetValue(newT, 0.0, null);
								}
								else if (pInfo.PropertyType == typeof(bool))
								{
									pInfo.SetValue(newT, false, null);
								}
							}
							else
							{
								if (pInfo.PropertyType == typeof(string))
								{
									// These are unboxing casts, so the boxed column value must
									// already be exactly the property's type, or an
									// InvalidCastException is thrown. No numeric conversion
									// happens here.
									pInfo.SetValue(newT, (string)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(int))
								{
									pInfo.SetValue(newT, (int)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(int?))
								{
									pInfo.SetValue(newT, (int?)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(long))
								{
									pInfo.SetValue(newT, (long)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(long?))
								{
									pInfo.SetValue(newT, (long?)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(double))
								{
									pInfo.SetValue(newT, (double)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(double?))
								{
									pInfo.SetValue(newT, (double?)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(bool))
								{
									pInfo.SetValue(newT, (bool)dataRow[result_dc], null);
								}
								else if (pInfo.PropertyType == typeof(bool?))
								{
									pInfo.SetValue(newT, (bool?)dataRow[result_dc], null);
								}
							}
						}
					}

					result.Add(newT);
				}
			}

			return result;
		}

		public string Filename
		{
			get
			{
				return _filename;
			}
			set
			{
				// Assigning the current name again keeps the connection; any other value goes
				// through SetFilename and disconnects.
				if (value != _filename)
				{
					SetFilename(value);
				}
			}
		}

        public string SQLQuery
        {
            get
            {
                return _sQLQuery;
            }
            set
            {
                // An unchanged query keeps the DataSet and the open connection; any other value
                // closes them.
                if (value != _sQLQuery)
                {
                    SetSQLQuery(value);
                }
            }
        }
    }
}
