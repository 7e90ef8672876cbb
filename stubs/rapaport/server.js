// Stands in for Rapaport's price-sheet service (technet.rapaport.com/HTTP/JSON/Prices/GetPriceSheet.aspx) that
// /Admin/RapPriceUpdate.aspx posts to (Web.config RapaportPriceSheetUrl): an HTTP server on 127.0.0.1:RAPAPORT_PORT
// (8091) that reads the posted {"request":{"header":{"username","password"},"body":{"shape"}}} and answers
// {"response":{"header":{"error_code","error_message"},"body":{"price":[...]}}} from the price sheet in
// RAPAPORT_SHEET (prices.json here): the rows of the shape asked for ("" for all), dated today. A request
// without a user name and password gets error 1001 and no body, as the service answers a failed log-in.
'use strict';

const fs = require('fs');
const http = require('http');
const path = require('path');

const PORT = Number(process.env.RAPAPORT_PORT || 8091);
const SHEET = process.env.RAPAPORT_SHEET || path.join(__dirname, 'prices.json');

function answer(request) {
  const header = (request && request.header) || {};
  if (!header.username || !header.password)
    return { response: { header: { error_code: 1001, error_message: 'Invalid username or password' } } };
  const shape = String((request.body && request.body.shape) || '').toLowerCase();
  const date = new Date().toISOString().slice(0, 10);
  const price = JSON.parse(fs.readFileSync(SHEET, 'utf8'))
    .filter(p => !shape || p.shape.toLowerCase() === shape)
    .map(p => Object.assign({}, p, { date }));
  return { response: { header: { error_code: 0, error_message: '' }, body: { price } } };
}

http.createServer((req, res) => {
  let body = '';
  req.on('data', c => body += c);
  req.on('end', () => {
    let reply;
    try { reply = answer(JSON.parse(body).request); }
    catch (e) { reply = { response: { header: { error_code: 1000, error_message: 'Bad request: ' + e.message } } }; }
    console.log(new Date().toISOString(), req.method, req.url, 'error_code', reply.response.header.error_code,
      'prices', reply.response.body ? reply.response.body.price.length : 0);
    res.writeHead(200, { 'Content-Type': 'application/json' });
    res.end(JSON.stringify(reply));
  });
}).listen(PORT, '127.0.0.1', () => console.log('Rapaport stand-in on 127.0.0.1:' + PORT + ', sheet ' + SHEET));
