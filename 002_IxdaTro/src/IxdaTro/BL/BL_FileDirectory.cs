using IxdaTro.DB;
using IxdaTro.Interface;
using IxdaTro.Model;
using Plugin.FilePicker;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Essentials;
namespace IxdaTro.BL
{
    public class BL_FileDirectory
    {

        public static  List<DirectoryFilesModel> DirectoryListByPathTyped()
        {
            List<DirectoryFilesModel> dirmodel = new List<DirectoryFilesModel>();

            try
            {
               var folderPath = Preferences.Get("mdpath",string.Empty);

               var getfiles = DependencyService.Get<IDevice>().GetFiles(folderPath);

                foreach (string currFile in getfiles)
                {
                    DirectoryFilesModel dir= new DirectoryFilesModel();
                    dir.FileName = Path.GetFileName(currFile);
                    dir.DirectoryName = Path.GetDirectoryName(currFile);
                    dirmodel.Add(dir);
                }
                if (getfiles.Length == 0)
                    Xamarin.Essentials.Preferences.Set("mdpath", string.Empty);

            }
            catch
            {
                Xamarin.Essentials.Preferences.Set("mdpath", string.Empty);
            }
            return dirmodel;
        }
        public static string[] DirectoryListByPathArray()
        {

           var folderPath = Preferences.Get("mdpath", string.Empty);
          
          return   DependencyService.Get<IDevice>().GetFiles(folderPath);
        }
    }
}
