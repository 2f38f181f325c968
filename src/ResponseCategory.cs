/*
 * Hands out a category's lines at random, never repeating one until every line has been shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResponseCategory
{
    public bool allSeen = false;
    public List<Response> responses = new List<Response>();

    public Response GetUnseen ()
    {
        var unseen = responses.Where(x => !x.seen).ToList();
        var randomIndex = Random.Range(0, unseen.Count);
        var response = unseen[randomIndex];
        response.seen = true;
        // Taking the last unseen line resets every line, this one included, and sets allSeen for
        // good; an empty list makes unseen[0] above throw.
        if (unseen.Count == 1)
        {
            responses.ForEach(x => x.seen = false);
            allSeen = true;
        }
        return response;
    }
}

public class Response
{
    public string text;
    public bool seen;
}
