/*
 * Declares an update client's calls: two take the client's file list and return file models, and
 * one returns a file's bytes by name, all wrapped in ResponseData.
 */
using NORRIRIA.UpdateAPI.Models;
using System.Collections.Generic;

namespace NORRIRIA.UpdateAPI.Service
{
    public interface IUpdateServiceClient
    {
        ResponseData<List<FileObjectModel>> CompareFileToUpdate(List<FileObjectModel> listFileClient,
            string lastVersion, string updateComposer);

        ResponseData<List<FileObjectModel>> CompareFileToUpdateLauncher(List<FileObjectModel> listFileClient,
    string updateComposer);

        ResponseData<byte[]> GetFile(string fileName);

    }
}
