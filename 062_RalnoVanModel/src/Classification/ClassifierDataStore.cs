/*
 * Manages classifiers held in two databases: a provided one and a customer one. The constructor
 * first makes sure the provided database file is present, copying it from the "Classification"
 * folder beside the executable when it is missing or smaller than 1,000,000 bytes. It then opens
 * the provided database, loads the category list into a static property, and opens the customer
 * database. Reads from either database mark every returned classifier as user-defined or not,
 * depending on its source. Customer saves either update or add, depending on whether the
 * classifier already has an id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Model.Classification.Domain;

namespace RalnoVan.Model.Classification
{
    public class ClassifierDataStore
    {
        #region Properties

        /// <summary>
        /// Static and shared by every instance, and replaced each time a store is constructed.
        /// Classifier.GetCategoryImageIndex reads it, so a store must be constructed before that
        /// method meets a category whose id is 0.
        /// </summary>
        public static IList<ClassifierCategory> ItsClassifierCategories { get; private set; }
        protected ClassifierDatabaseManager ItsCustomerClassifierDatabaseManager { get; set; }
        protected ClassifierDatabaseManager ItsProvidedClassifierDatabaseManager { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The order matters: the provided file must be in place before its manager is created, and
        /// the categories come only from the provided database.
        /// </summary>
        public ClassifierDataStore()
        {
            //Ensure that we have a classifiers.db
            var classifierDataBasePathInTestDirectory = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "Classification" + Path.DirectorySeparatorChar + "classifiers.db";
            if (File.Exists(ClassifierDatabaseManager.ItsProvidedClassifierDatabasePath))
            {
                //file exists but is it the whole db?
                long db_size = new FileInfo(ClassifierDatabaseManager.ItsProvidedClassifierDatabasePath).Length;
                long one_meg = 1000000;
                // The size check catches a partial copy. For example, a 500,000-byte file is
                // deleted and copied again, while a file of 1,000,000 bytes or more is kept.
                if (db_size < one_meg)
                {
                    //it does and is too small; we need to replace it.
                    File.Delete(ClassifierDatabaseManager.ItsProvidedClassifierDatabasePath);
                    File.Copy(classifierDataBasePathInTestDirectory, ClassifierDatabaseManager.ItsProvidedClassifierDatabasePath);
                }
            }
            else
            {
                //file doesn't exist; make a new one
                File.Copy(classifierDataBasePathInTestDirectory, ClassifierDatabaseManager.ItsProvidedClassifierDatabasePath);
            }

            ItsProvidedClassifierDatabaseManager = new ClassifierDatabaseManager(ClassifierDatabaseManager.ClassifierDatabase.Provided);
            ItsClassifierCategories = ItsProvidedClassifierDatabaseManager.GetAllCategories();

            ItsCustomerClassifierDatabaseManager = new ClassifierDatabaseManager(ClassifierDatabaseManager.ClassifierDatabase.Customer);
        }

        #endregion

        #region Public

        /// <summary>
        /// Copies the manager's result into a list so the flag can be set on each item. Customer
        /// results get ItsUserDefinedFlag true and provided results get false, whatever the stored
        /// value.
        /// </summary>
        public IList<Classifier> GetAllClassifiers(ClassifierDatabaseManager.ClassifierDatabase database)
        {
            List<Classifier> wifiRecon;
            switch (database)
            {
                case ClassifierDatabaseManager.ClassifierDatabase.Customer:
                    wifiRecon = ItsCustomerClassifierDatabaseManager.GetAllClassifiers().ToList();
                    wifiRecon.ForEach(m => m.ItsUserDefinedFlag = true);
                    break;
                case ClassifierDatabaseManager.ClassifierDatabase.Provided:
                    wifiRecon = ItsProvidedClassifierDatabaseManager.GetAllClassifiers().ToList();
                    wifiRecon.ForEach(m => m.ItsUserDefinedFlag = false);
                    break;
                default:
                    // Guards enum values outside the two named databases.
                    throw new ArgumentOutOfRangeException("database");
            }

            return wifiRecon;
        }

        /// <summary>
        /// Same routing and flag tagging as GetAllClassifiers, but for a single record looked up by
        /// primary key.
        /// </summary>
        public Classifier GetClassifier(int classifierPk, ClassifierDatabaseManager.ClassifierDatabase database)
        {
            Classifier wifiRecon;
            switch (database)
            {
                case ClassifierDatabaseManager.ClassifierDatabase.Customer:
                    wifiRecon = ItsCustomerClassifierDatabaseManager.GetClassifier(classifierPk);
                    wifiRecon.ItsUserDefinedFlag = true;
                    break;
                case ClassifierDatabaseManager.ClassifierDatabase.Provided:
                    wifiRecon = ItsProvidedClassifierDatabaseManager.GetClassifier(classifierPk);
                    wifiRecon.ItsUserDefinedFlag = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("database");
            }

            return wifiRecon;
        }

        /// <summary>
        /// Same as GetClassifier, but looks the classifier up by its name.
        /// </summary>
        public Classifier GetClassifierByName(string classifierName, ClassifierDatabaseManager.ClassifierDatabase database)
        {
            Classifier wifiRecon;
            switch (database)
            {
                case ClassifierDatabaseManager.ClassifierDatabase.Customer:
                    wifiRecon = ItsCustomerClassifierDatabaseManager.GetClassifierByName(classifierName);
                    wifiRecon.ItsUserDefinedFlag = true;
                    break;
                case ClassifierDatabaseManager.ClassifierDatabase.Provided:
                    wifiRecon = ItsProvidedClassifierDatabaseManager.GetClassifierByName(classifierName);
                    wifiRecon.ItsUserDefinedFlag = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("database");
            }

            return wifiRecon;
        }

        /// <summary>
        /// Works only on the customer database. It loads the classifier by key first, because the
        /// manager removes by object and not by key.
        /// </summary>
        public void RemoveClassifier(int classifierPk)
        {
            ItsCustomerClassifierDatabaseManager.RemoveClassifier(ItsCustomerClassifierDatabaseManager.GetClassifier(classifierPk));
        }

        /// <summary>
        /// A classifier with an id is taken as already stored and is updated; one without an id is
        /// added. Both go only to the customer database.
        /// </summary>
        public void SaveClassifier(Classifier classifier)
        {
            if (classifier.ItsId != null)
            {
                ItsCustomerClassifierDatabaseManager.UpdateClassifier(classifier);
            }
            else
            {
                ItsCustomerClassifierDatabaseManager.AddClassifier(classifier);
            }
        }

        /// <summary>
        /// Each item goes through SaveClassifier, so one list can mix new and existing classifiers.
        /// </summary>
        public void SaveClassifiers(IList<Classifier> classifiers)
        {
            foreach (var classifier in classifiers)
            {
                SaveClassifier(classifier);
            }
        }

        public void SaveClassifierSample(ClassifierSample sample)
        {
            ItsCustomerClassifierDatabaseManager.AddSample(sample);
        }

        /// <summary>
        /// Wraps the single classifier in a list so it follows the same path as the batch method.
        /// </summary>
        public void SaveRalnovanClassifier(Classifier classifier)
        {
            var list = new List<Classifier>();
            list.Add(classifier);
            SaveRalnovanClassifiers(list);
        }

        /// <summary>
        /// Always adds to the provided database and never updates it. A classifier that already has
        /// an id is still passed to AddClassifier.
        /// </summary>
        public void SaveRalnovanClassifiers(IList<Classifier> toDatabase)
        {
            foreach (var classifier in toDatabase)
            {
                ItsProvidedClassifierDatabaseManager.AddClassifier(classifier);
            }
        }

        /// <summary>
        /// Without a database argument, updates go to the customer database.
        /// </summary>
        public Classifier UpdateClassifier(Classifier toUpdate)
        {
            return UpdateClassifier(toUpdate, ClassifierDatabaseManager.ClassifierDatabase.Customer);
        }

        /// <summary>
        /// Writes the change and then reads the record back by id, so the caller gets the stored
        /// state with the source flag set, not the object it passed in.
        /// </summary>
        public Classifier UpdateClassifier(Classifier toUpdate, ClassifierDatabaseManager.ClassifierDatabase database)
        {
            Classifier updatedClassifier;
            if (toUpdate == null) throw new ArgumentNullException("toUpdate");
            // An id is required because the re-read after the update needs ItsId.Value.
            if (toUpdate.ItsId == null) throw new ArgumentOutOfRangeException("toUpdate", "toUpdate.ItsId == null");

            switch (database)
            {
                case ClassifierDatabaseManager.ClassifierDatabase.Customer:
                    ItsCustomerClassifierDatabaseManager.UpdateClassifier(toUpdate);
                    updatedClassifier = ItsCustomerClassifierDatabaseManager.GetClassifier(toUpdate.ItsId.Value);
                    updatedClassifier.ItsUserDefinedFlag = true;
                    break;

                case ClassifierDatabaseManager.ClassifierDatabase.Provided:
                    ItsProvidedClassifierDatabaseManager.UpdateClassifier(toUpdate);
                    updatedClassifier = ItsProvidedClassifierDatabaseManager.GetClassifier(toUpdate.ItsId.Value);
                    updatedClassifier.ItsUserDefinedFlag = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("database");
            }

            return updatedClassifier;
        }

        #endregion

        #region Private
        #endregion
    }
}
