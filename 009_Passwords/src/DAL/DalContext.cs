/*
 * Wraps one password-protected SQL Server Compact database file kept beside the executing
 * assembly, behind a single connection that the constructor opens and Dispose closes. Read methods
 * stream rows lazily into business objects. Write methods run their statements inside a
 * transaction, replacing a row's link rows by deleting and reinserting them. Most failures are
 * rethrown as DataBaseException carrying the failing method's name. Static helpers check a
 * password by trying to open the database, and change it by compacting into a re-encrypted copy
 * that replaces the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Passwords.Biz;
using System.Data.SqlServerCe;
using System.Data;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Passwords.DAL
{
    public class DalContext: IDalContext,IDisposable
    {
        /// <summary>
        /// File name only; GetConnectionPath places it in the assembly's directory, and
        /// ChangePassword builds its temporary copy as this name plus ".tmp".
        /// </summary>
        const string DataBaseName ="Passwords.sdf";

        /// <summary>
        /// The one open connection shared by every query and transaction in this class; it is
        /// opened in the constructor and released in Dispose.
        /// </summary>
        SqlCeConnection Connection;
        /// <summary>
        /// Opens and immediately disposes a full context, so true means the connection opened with
        /// this password; any exception during construction or open, for any reason, yields false.
        /// </summary>
        public static bool CheckPassword(string password)
        {
            try
            {
                 DalContext cxt = new DalContext(password,true);
                 cxt.Dispose();
                 return true;


            }
            catch (Exception)
            {
                return false;

            }
 
        }
        #region IDisposable Members

        /// <summary>
        /// Safe to call when construction failed before Connection was assigned, because of the
        /// null check.
        /// </summary>
        public void Dispose()
        {
            if (Connection != null)
            {
                Connection.Dispose();
            }
        }

        #endregion
        /// <summary>
        /// Connection.Open is where a wrong password or missing file fails, so a constructed
        /// context always holds an open connection.
        /// </summary>
        private DalContext(string password,bool check)
        {
            Connection = CreateConnection(password);
            Connection.Open();
        }
        //only exposes password access constructor.
        public DalContext(string password)
            :this(password,false)
        {
 
        }




        /// <summary>
        /// Re-encrypts by compacting the current file into a new file under the new password, then
        /// swaps files. Returns false and traces the error on any exception, leaving the outcome of
        /// any finished steps in place.
        /// </summary>
        public static bool ChangePassword(string oldPassword, string newPassword)
        {
            try
            {
                const string tempName = DataBaseName + ".tmp";

                // The engine is built from the old password so it can read the source file; it
                // uses its own connection string and not an instance connection.
                using (SqlCeEngine eng = new SqlCeEngine(CreateConnectionString(oldPassword, DataBaseName)))
                {
                    var connectionString = CreateConnectionString(newPassword, tempName);
                    // Compact writes a compacted copy of the source to the target named in this
                    // string, encrypted with the new password.
                    eng.Compact(connectionString);

                }

                var path = GetConnectionPath(DataBaseName);
                var tempPath = GetConnectionPath(tempName);
                // The original is deleted and the temporary copy moved into its name, so later
                // connections must use the new password.
                File.Delete(path);
                File.Move(tempPath, path);
                return true;

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(ex.StackTrace);

                return false;

            }
        }


        /// <summary>
        /// Builds the database path from the directory of the executing assembly's CodeBase. For
        /// example, a code base in \Program Files\Passwords gives \Program
        /// Files\Passwords\Passwords.sdf.
        /// </summary>
        static string GetConnectionPath(string databaseName)
        {
            var root = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            return Path.Combine(root, databaseName);
        }

        /// <summary>
        /// Produces the form Data Source =&lt;path&gt;; Password="&lt;password&gt;", with the
        /// password between double quotes and each double quote in it doubled, as the
        /// connection-string syntax escapes it.
        /// </summary>
        static string CreateConnectionString(string password, string databaseName)
        {
        
            return
                "Data Source =" + GetConnectionPath(databaseName)
                + "; Password=\"" + password.Replace("\"", "\"\"") + "\"";
        }

        static SqlCeConnection CreateConnection(string password)
        {

            return new SqlCeConnection(
                CreateConnectionString(password, DataBaseName));
            



        }

        #region BIG READ

        /// <summary>
        /// An iterator: the command and reader are created only when enumeration starts and are
        /// disposed when it ends, so the context must still be open while the caller enumerates.
        /// </summary>
        public IEnumerable<Category> GetCategories()
        {
            using (var command = new SqlCeCommand("select id, name from Category order by name", Connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {

                while (reader.Read())
                {

                    yield return new Category(reader.GetInt32(0), reader.GetString(1));


                }

            }


        }

        /// <summary>
        /// Lazy like GetCategories; GetPasswords reads it to the end before loading any items.
        /// </summary>
        IEnumerable<Password> GetPasswordsCore()
        {
            using(var command =new SqlCeCommand("select id, name, isFavorite from Password order by name",Connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {

                while (reader.Read())
                {

                    yield return new Password(reader.GetInt32(0), reader.GetString(1), reader.GetBoolean(2));


                }

            }


        }


        /// <summary>
        /// Reads the stored fields of one password, passing the row's passwordId, the owning
        /// Password, labelId and value to each PasswordItem. After the rows, one
        /// CategoryPasswordItem for the same password is always appended, so the result is never
        /// empty even when no rows match.
        /// </summary>
        IEnumerable<PasswordItem> GetPasswordItems(Password p)
        {

            using (var command = new SqlCeCommand("select passwordId, value, labelId from PasswordItem where passwordid=@id ", Connection))
            {
                command.Parameters.AddWithValue("@id", p.Id);

                using (SqlCeDataReader reader = command.ExecuteReader())
                {

                    while (reader.Read())
                    {
                        var id = reader.GetInt32(0);
                        var value = reader.GetString(1);
                        var labelId = reader.GetInt32(2);

                        yield return new PasswordItem(id, p, labelId, value);


                    }
                }

                yield return new CategoryPasswordItem(p);
                



            }


        }

        /// <summary>
        /// ToArray drains and disposes the password reader before the per-password item queries
        /// start, so only one reader is open at a time. It then runs one item query per password;
        /// three passwords mean four queries in all.
        /// </summary>
        public IEnumerable<Password> GetPasswords()
        {
            var passwords = GetPasswordsCore().ToArray();

            foreach (var p in passwords)
            {
                p.Items= GetPasswordItems(p).ToArray();

            }
            return passwords;
        }

        public IEnumerable<CategoryLabel> GetCategoryLabels()
        {
            using (var command = new SqlCeCommand("select CategoryId, LabelId from CategoryLabel", Connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    yield return new CategoryLabel(reader.GetInt32(0), reader.GetInt32(1));


                }

            }



        }

        /// <summary>
        /// The constructor gets PasswordId (column 1) first and CategoryId (column 0) second, the
        /// reverse of the select order.
        /// </summary>
        public IEnumerable<PasswordCategory> GetPasswordCategories()
        {

            using (var command = new SqlCeCommand("select CategoryId, PasswordId from PasswordCategory",Connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    yield return new PasswordCategory(reader.GetInt32(1), reader.GetInt32(0));


                }

            }


        }

        public IEnumerable<PasswordLabel> GetLabels()
        {
            // Type and Index are read as 16-bit values, matching the short casts UpdateLabel and
            // InsertLabel use when writing them.
            using (var command = new SqlCeCommand("select Id, [Name],Type,[Index] from Label", Connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var id = reader.GetInt32(0);
                    var name = reader.GetString(1);
                    var type=reader.GetInt16(2);
                    var index = reader.GetInt16(3);

                    yield return new PasswordLabel(id, name, type,index);


                }

            }


        }

        #endregion

        /// <summary>
        /// Updates the Password row and rewrites all of its items and category links as one unit.
        /// If any step throws, the transaction is disposed without Commit and rolled back, and the
        /// error is rethrown as DataBaseException("UpdatePassword") around the inner cause.
        /// </summary>
        public void UpdatePassword(Password password)
        {
            if (password == null) throw new ArgumentNullException("password");

            try
            {
                using (var transaction = Connection.BeginTransaction())
                {

                    using (var command = new SqlCeCommand("update Password set [Name]=@name, IsFavorite=@isFave, Modified=@m where Id=@id", Connection))
                    {

                        command.Parameters.AddWithValue("@name", password.Name);
                        command.Parameters.AddWithValue("@isFave", password.IsFavorite);
                        command.Parameters.AddWithValue("@id", password.Id);
                        // Modified is stamped with the device's local time at the moment of
                        // saving, not taken from the entity.
                        command.Parameters.AddWithValue("@m", DateTime.Now);

                        command.ExecuteNonQuery();






                    }

                    // Must run after the row update and before Commit, so the relation rewrite is
                    // rolled back together with it on failure.
                    UpdatePasswordRelations(password);
                    transaction.Commit();

                }
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached) Debugger.Break();
                throw new DataBaseException("UpdatePassword", ex);
            }



        }


        /// <summary>
        /// Inserts the Password row, writes the generated key back into the entity, then writes its
        /// items and category links, all in one transaction.
        /// </summary>
        public void AddPassword(Password password)
        {
            if (password == null) throw new ArgumentNullException("password");

            try
            {
                using (var transaction = Connection.BeginTransaction())
                {

                    using (var command = new SqlCeCommand("insert into Password ([Name], IsFavorite,Modified) values(@name,@isFave,@m)", Connection))
                    {

                        command.Parameters.AddWithValue("@name", password.Name);
                        command.Parameters.AddWithValue("@isFave", password.IsFavorite);
                        command.Parameters.AddWithValue("@m", DateTime.Now);
                        command.ExecuteNonQuery();






                    }
                    // Has to come directly after the insert: @@IDENTITY reports the last identity
                    // value generated on the connection, so the PasswordItem inserts in
                    // UpdatePasswordRelations would change it, and they need password.Id already
                    // set.
                    UpdateId(password);
                    UpdatePasswordRelations(password);
                    transaction.Commit();

                }
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached) Debugger.Break();
                throw new DataBaseException("AddPassword", ex);

            }



        }

        /// <summary>
        /// Assigns the key generated by the most recent insert on this connection. The entity must
        /// implement IIdAccess or the cast throws.
        /// </summary>
        void UpdateId(Entity entity)
        {
            using (var cmd = new SqlCeCommand("select @@IDENTITY", Connection))
            {
                // Unboxing needs the exact boxed type, so this works only because the scalar comes
                // back as a decimal. It is then narrowed to int.
                int id = (int)(decimal)cmd.ExecuteScalar();
                ((IIdAccess)entity).SetId(id);

            }
        }


        /// <summary>
        /// Delete-then-insert: every item row and category link of this password is removed and
        /// rebuilt from the entity's current Items and Categories. Errors, including the
        /// DataBaseException from DeletePasswordRelations, are wrapped again, so a failure inside
        /// UpdatePassword arrives three levels deep.
        /// </summary>
        void UpdatePasswordRelations(Password password)
        {
            try
            {

                DeletePasswordRelations(password);
                if (password.Items.Count > 0)
                {

                    // One prepared command is reused for every item; @id and @m are fixed, so all
                    // items of one save share the same password id and timestamp.
                    using (var itemsCommands = new SqlCeCommand("insert into PasswordItem (PasswordId, LabelId,Value,Modified) values(@id,@lid,@v,@m) ", Connection))
                    {
                        itemsCommands.Parameters.AddWithValue("@id", password.Id);
                        itemsCommands.Parameters.Add("@lid", SqlDbType.SmallInt);
                        itemsCommands.Parameters.Add("@v", SqlDbType.NVarChar);
                        itemsCommands.Parameters.AddWithValue("@m", DateTime.Now);

                        itemsCommands.Prepare();
                        foreach (var item in password.Items)
                        {
                            // Writing stops at the first item whose ValueType is 999 or more, so
                            // any items after it in the sequence are not stored either.
                            if (item.ValueType >= ItemType.Internal) break;
                            // Parameters are addressed by position: index 1 is @lid and index 2 is
                            // @v, following the order in which they were added above.
                            itemsCommands.Parameters[1].Value = item.LabelId;
                            itemsCommands.Parameters[2].Value = item.Value;

                            itemsCommands.ExecuteNonQuery();

                        }
                    }

                }
                if (password.Categories.Count > 0)
                {
                    // Each link is written from the password's side. Because
                    // UpdateCategoryRelations rewrites the same table from the category's side,
                    // whichever entity is saved last decides the links.
                    using (var categoryCommands = new SqlCeCommand("insert into PasswordCategory (PasswordId, CategoryId) values(@id,@cid) ", Connection))
                    {
                        categoryCommands.Parameters.AddWithValue("@id", password.Id);
                        categoryCommands.Parameters.Add("@cid", SqlDbType.Int);
                        categoryCommands.Prepare();

                        foreach (var category in password.Categories)
                        {
                            // Index 1 is @cid, since @id was added first.
                            categoryCommands.Parameters[1].Value = category.Id;
                            categoryCommands.ExecuteNonQuery();

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached) Debugger.Break();
                throw new DataBaseException("UpdatePasswordRelations", ex);
            }


            



        }




        /// <summary>
        /// The null check sits inside the try, so a null argument reaches the caller as a
        /// DataBaseException wrapping ArgumentNullException.
        /// </summary>
        public void DeletePassword(Password password)
        {
           try
            {
                if (password == null) throw new ArgumentNullException("password");
                using (var trans = Connection.BeginTransaction())
                {
                    // Child rows in PasswordItem and PasswordCategory are removed before the
                    // Password row they reference.
                    DeletePasswordRelations(password);
                    using (var command = new SqlCeCommand("delete from Password where Id=@id", Connection))
                    {
                        command.Parameters.AddWithValue("@id", password.Id);
                        command.ExecuteScalar();


                    }
                    trans.Commit();
                }

            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached) Debugger.Break();

                throw new DataBaseException("DeletePassword", ex);

            }



        }

        /// <summary>
        /// Removes every item row and category link of the password and leaves the Password row
        /// itself. It starts no transaction of its own, so callers provide one.
        /// </summary>
        void DeletePasswordRelations(Password password)
        {
            try
            {
                using (var itemsCommands = new SqlCeCommand("delete from PasswordItem where PasswordId=@id", Connection))
                {
                    itemsCommands.Parameters.AddWithValue("@id", password.Id);

                    itemsCommands.ExecuteScalar();


                }
                using (var categoryCommands = new SqlCeCommand("delete from PasswordCategory where PasswordId=@id", Connection))
                {

                    categoryCommands.Parameters.AddWithValue("@id", password.Id);
                    categoryCommands.ExecuteScalar();

                }
            }
            catch (Exception ex)
            {
                throw new DataBaseException("DeletePasswordRelations", ex);
            }
        }


        /// <summary>
        /// There is no null check here, so a null category surfaces as a DataBaseException wrapping
        /// the resulting exception.
        /// </summary>
        public void AddCategory(Category category)
        {
            try
            {
                using (var trans = Connection.BeginTransaction())
                {

                    using (var command = new SqlCeCommand("insert into category (Name,Modified) values(@name,@m)", Connection))
                    {
                        command.Parameters.AddWithValue("@name", category.Name);
                        command.Parameters.AddWithValue("@m", DateTime.Now);


                        command.ExecuteNonQuery();






                    }
                    // Sets the new key before UpdateCategoryRelations, which deletes and inserts
                    // by category.Id.
                    UpdateId(category);
                    UpdateCategoryRelations(category);
                    trans.Commit();
                }

            }
            catch (Exception ex)
            {

                throw new DataBaseException("AddCategory", ex);

            }





        }

        /// <summary>
        /// Renames and restamps the category, then rebuilds its password and label links in the
        /// same transaction.
        /// </summary>
        public void UpdateCategory(Category category)
        {
           if (category == null) throw new ArgumentNullException("category");

            try
            {
                using (var trans = Connection.BeginTransaction())
                {


                    using (var command = new SqlCeCommand("update category set Name=@name, Modified=@m where Id=@id", Connection))
                    {
                        command.Parameters.AddWithValue("@name", category.Name);
                        command.Parameters.AddWithValue("@m", DateTime.Now);

                        command.Parameters.AddWithValue("@id", category.Id);
                        command.ExecuteNonQuery();



                    }
                    UpdateCategoryRelations(category);
                    trans.Commit();
                }

            }
            catch (Exception ex)
            {

                throw new DataBaseException("UpdateCategory", ex);

            }





        }

        /// <summary>
        /// Has no catch of its own; exceptions propagate to AddCategory or UpdateCategory, which
        /// wrap them. For example, saving category C whose Passwords holds only P1 removes an
        /// existing C–P2 link, even if P2.Categories still lists C.
        /// </summary>
        void UpdateCategoryRelations(Category category)
        {

            //delete them, build them add them
            using (var passwordsCommand = new SqlCeCommand("delete from PasswordCategory where CategoryId=@id", Connection))
            {
                passwordsCommand.Parameters.AddWithValue("@id", category.Id);

                passwordsCommand.ExecuteNonQuery();

            }
            using (var labelsCommand = new SqlCeCommand("delete from CategoryLabel where CategoryId=@id", Connection))
            {

                labelsCommand.Parameters.AddWithValue("@id", category.Id);
                labelsCommand.ExecuteNonQuery();

            }

            // When the collection is empty, no insert runs and the category is left with no
            // password links after the deletes above.
            if (category.Passwords.Count > 0)
            {

                using (var commands = new SqlCeCommand("insert into PasswordCategory (CategoryId,PasswordId) values(@cid,@pid)", Connection))
                {
                    commands.Parameters.AddWithValue("@cid", category.Id);
                    commands.Parameters.Add("@pid", SqlDbType.Int);
                    commands.Prepare();

                    foreach (var p in category.Passwords)
                    {
                        commands.Parameters[1].Value = p.Id;
                        commands.ExecuteNonQuery();

                    }
                }
            }
            if (category.Labels.Count > 0)
            {

                using (var commands = new SqlCeCommand("insert into CategoryLabel (CategoryId, LabelId) values(@cid,@lid)", Connection))
                {
                    commands.Parameters.AddWithValue("@cid", category.Id);
                    commands.Parameters.Add("@lid", SqlDbType.Int);
                    commands.Prepare();

                    foreach (var label in category.Labels)
                    {
                        commands.Parameters[1].Value = label.Id;

                        commands.ExecuteNonQuery();

                    }
                }
            }




        }
        /// <summary>
        /// Link rows in CategoryLabel and PasswordCategory are deleted before the Category row so
        /// that none reference a missing category.
        /// </summary>
        public void DeleteCategory(Category category)
        {
            if (category == null) throw new ArgumentNullException("category");

            try
            {
                using (var transaction = Connection.BeginTransaction())
                {
                    using (var command = new SqlCeCommand("delete from CategoryLabel where CategoryId=@id", Connection))
                    {
                        command.Parameters.AddWithValue("@id", category.Id);
                        command.ExecuteNonQuery();
                    }

                    using (var command = new SqlCeCommand("delete from PasswordCategory where CategoryId=@id", Connection))
                    {
                        command.Parameters.AddWithValue("@id", category.Id);
                        command.ExecuteNonQuery();
                    }

                    using (var command = new SqlCeCommand("delete from Category where Id=@id", Connection))
                    {
                        command.Parameters.AddWithValue("@id", category.Id);
                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }

            }
            catch (Exception ex)
            {
                throw new DataBaseException("DeleteCategory", ex);

            }




        }

        /// <summary>
        /// Runs without a transaction or exception wrapping; errors reach the caller unchanged.
        /// UpdateLabels calls it once per label inside its own transaction.
        /// </summary>
        public void UpdateLabel(PasswordLabel label)
        {
            if (label == null) throw new ArgumentNullException("label");

            using (var command = new SqlCeCommand("update label  set name=@n, type=@t, [index]=@i, modified=@m where Id=@id", Connection))
            {
                command.Parameters.AddWithValue("@n", label.Name);
                // The enum and display index are stored as 16-bit values, the width GetLabels
                // reads back.
                command.Parameters.AddWithValue("@t", (short)label.ValueType);
                command.Parameters.AddWithValue("@i", (short)label.DisplayIndex);

                command.Parameters.AddWithValue("@m", DateTime.Now);
                command.Parameters.AddWithValue("@Id", label.Id);
                command.ExecuteNonQuery();

            }





        }

        /// <summary>
        /// Inserts the label and writes the generated key back through UpdateId before committing,
        /// so the entity's Id is set only once the insert has succeeded.
        /// </summary>
        public void InsertLabel(PasswordLabel label)
        {
            if (label == null) throw new ArgumentNullException("label");

            using (var trans = Connection.BeginTransaction())
            {



                using (var command = new SqlCeCommand("insert into label (name,type,[index],modified) values(@n,@t,@i,@m)", Connection))
                {
                    command.Parameters.AddWithValue("@n", label.Name);
                    command.Parameters.AddWithValue("@t", (short)label.ValueType);
                    command.Parameters.AddWithValue("@i", (short)label.DisplayIndex);

                    command.Parameters.AddWithValue("@m", DateTime.Now);
                    command.ExecuteNonQuery();

                }
                UpdateId(label);
                trans.Commit();
            }





        }


        /// <summary>
        /// All updates share one transaction: if any label fails, the exception escapes unwrapped,
        /// and the uncommitted transaction rolls back the labels already updated.
        /// </summary>
        public void UpdateLabels(IEnumerable<PasswordLabel> labels)
        {
            if (labels == null) throw new ArgumentNullException("labels");

            using (var trans = Connection.BeginTransaction())
            {

                foreach (var item in labels)
                {
                    UpdateLabel(item);
                }
                trans.Commit();

            }





        }




        /// <summary>
        /// Deleting a label also removes every password field stored under it and every category's
        /// link to it, before the Label row itself. There is no null check, and exceptions are not
        /// wrapped.
        /// </summary>
        public void DeleteLabel(PasswordLabel label)
        {
            using (var trans = Connection.BeginTransaction())
            {
                using (var command = new SqlCeCommand("delete from PasswordItem where Labelid=@id", Connection))
                {
                    command.Parameters.AddWithValue("@id", label.Id);
                    command.ExecuteNonQuery();

                }

                using (var command = new SqlCeCommand("delete from CategoryLabel where Labelid=@id", Connection))
                {
                    command.Parameters.AddWithValue("@id", label.Id);
                    command.ExecuteNonQuery();

                }
                using (var command = new SqlCeCommand("delete from Label where Id=@id", Connection))
                {
                    command.Parameters.AddWithValue("@id", label.Id);
                    command.ExecuteNonQuery();
                }

                trans.Commit();
            }



        }







    }
    /// <summary>
    /// Thrown by most write methods; the message is the name of the failing method and the inner
    /// exception holds the original error.
    /// </summary>
    public class DataBaseException : Exception
    {

        public DataBaseException(string msg, Exception e)
            : base(msg, e)
        { }
    }

 
}
